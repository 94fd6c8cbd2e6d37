namespace BradaLio
{
  /// <summary>
  /// Status bar service.
  /// </summary>
  public interface IStatusBarService
  {

    /// <summary>
    /// Gets the height.
    /// </summary>
    /// <returns>The height.</returns>
    int GetHeight();

    /// <summary>
    /// Sets the light status bar.
    /// </summary>
    /// <param name="light">If set to <c>true</c> light.</param>
    void SetLightStatusBar(bool light);
  }
}
