/*
 * The WebSocket MASK bit: 1 when the frame payload is masked, 0 otherwise.
 */

namespace WebSocketSharp {
  internal enum Mask : byte {
    Unmask = 0x0,
    Mask   = 0x1
  }
}
