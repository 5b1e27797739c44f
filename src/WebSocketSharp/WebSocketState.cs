namespace WebSocketSharp {
  /// <summary>
  /// Specifies the state of the <see cref="WebSocket"/> connection.
  /// </summary>
  /// <remarks>
  /// The values of this enumeration are defined in the
  /// <see href="http://www.w3.org/TR/2011/WD-websockets-20110419/#dom-websocket-readystate">The WebSocket
  /// API</see>.
  /// </remarks>
  public enum WebSocketState : ushort {
    /// <summary>
    /// Equivalent to numeric value 0.
    /// Indicates that the connection has not yet been established.
    /// </summary>
    Connecting = 0,
    /// <summary>
    /// Equivalent to numeric value 1.
    /// Indicates that the connection has been established, and the communication is possible.
    /// </summary>
    Open       = 1,
    /// <summary>
    /// Equivalent to numeric value 2.
    /// Indicates that the connection is going through the close handshake, or the close handshake has been sent to
    /// the other host.
    /// </summary>
    Closing    = 2,
    /// <summary>
    /// Equivalent to numeric value 3.
    /// Indicates that the connection has been closed or could not be established.
    /// </summary>
    Closed     = 3
  }
}
