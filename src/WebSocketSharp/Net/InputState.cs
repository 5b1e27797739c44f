/*
 * Parser states for an HTTP request: the request line, then the headers.
 */

namespace WebSocketSharp.Net {
  internal enum InputState {
    RequestLine,
    Headers
  }
}
