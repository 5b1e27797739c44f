/*
 * The WebSocket FIN bit: 0 means more fragments follow, and 1 marks the final frame.
 */

namespace WebSocketSharp {
  internal enum Fin : byte {
    More  = 0x0,
    Final = 0x1
  }
}
