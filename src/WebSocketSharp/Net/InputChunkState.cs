/*
 * States for reading a chunked body: none, body, body finished, then trailer.
 */

namespace WebSocketSharp.Net {
  internal enum InputChunkState {
    None,
    Body,
    BodyFinished,
    Trailer
  }
}
