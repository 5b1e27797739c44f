namespace WebSocketSharp {
  /// <summary>
  /// Specifies the byte order.
  /// </summary>
  public enum ByteOrder : byte {
    /// <summary>
    /// Indicates the byte order is Big Endian.
    /// </summary>
    Big = 1,
    /// <summary>
    /// Indicates the byte order is Little Endian.
    /// </summary>
    Little = 0
  }
}
