/*
 * The value of a WebSocket reserved header bit: off or on.
 */

namespace WebSocketSharp {
  internal enum Rsv : byte {
    Off = 0x0,
    On  = 0x1,
  }
}
