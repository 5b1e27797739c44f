namespace WebSocketSharp {
  /// <summary>
  /// Specifies the algorithm for compression.
  /// </summary>
  public enum CompressionMethod : byte {
    /// <summary>
    /// Indicates non compression.
    /// </summary>
    None,
    /// <summary>
    /// Indicates compression using Deflate algorithm.
    /// </summary>
    Deflate
  }
}
