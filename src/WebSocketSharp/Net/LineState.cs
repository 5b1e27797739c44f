/*
 * Line-ending progress while reading: nothing yet, after CR, or after LF.
 */
using Dortario.Utils.Logger;

namespace WebSocketSharp.Net {
  internal enum LineState {
    None,
    CR,
    LF
  }
}
