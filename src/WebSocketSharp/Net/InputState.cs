/*
 * Parser states for an HTTP request: the request line, then the headers.
 */
using Dortario.Utils.Logger;

namespace WebSocketSharp.Net {
  internal enum InputState {
    RequestLine,
    Headers
  }
}
