/*
 * Line-ending progress while reading: nothing yet, after CR, or after LF.
 */

namespace WebSocketSharp.Net {
  internal enum LineState {
    None,
    CR,
    LF
  }
}
