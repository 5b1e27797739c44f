using System;

namespace WebSocketSharp.Net {
  /// <summary>
  /// Specifies the scheme for authentication.
  /// </summary>
  [Flags]
  public enum AuthenticationSchemes {
    /// <summary>
    /// Indicates no authentication is allowed.
    /// </summary>
    None = 0,
    /// <summary>
    /// Indicates basic authentication.
    /// </summary>
    Basic = 1 << 3,
    /// <summary>
    /// Indicates digest authentication.
    /// </summary>
    Digest = 1 << 0,
    /// <summary>
    /// Indicates that the type of authentication is anonymous.
    /// </summary>
    Anonymous = 1 << 15
  }
}
