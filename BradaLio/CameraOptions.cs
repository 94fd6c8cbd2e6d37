namespace BradaLio
{
  /// <summary>
  /// Camera options.
  /// </summary>
  public enum CameraOptions
  {
    /// <summary>
    /// Rear camera.
    /// </summary>
    Rear,
    /// <summary>
    /// The front camera.
    /// </summary>
    Front,
  }
}
