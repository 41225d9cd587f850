/// <summary>
/// The file formats ScreenshotUtil can encode.
/// </summary>
public enum ImageType {
  PNG,
  JPEG,
}
