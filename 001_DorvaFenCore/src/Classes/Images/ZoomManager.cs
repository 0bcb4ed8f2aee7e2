/*
 * Keeps a crop window over an original image that narrows or widens on zoom clicks, anchored at
 * the cursor's relative position in the picture box, and cuts that region out with
 * ImageProcessing.CreateRoi. SetOriginalImage resets the window to the whole image; UpdateZoom
 * followed by GetZoom gives the same window as PerformZoom, which also returns the cropped image.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DorvaFen.Core.Classes.Images
{
  public class ZoomManager
  {
    /// <summary>
    /// Pixels removed from the window width per zoom click; negative clicks widen it.
    /// </summary>
    public const int ZOOM_STEP = 40;
    private readonly PictureBox _area;
    private Image _originalImage;
    private Rectangle _resultingRect;

    public int CurrentZoomStart => _resultingRect.X;

    public int CurrentZoomWidth => _resultingRect.Width;

    public ZoomManager(PictureBox area)
    {
      _area = area;
    }

    public void SetOriginalImage(Image img)
    {
      _originalImage = img;
      Reset();
    }

    public void Reset()
    {
      if (_originalImage != null)
      {
        _resultingRect.X = _resultingRect.Y = 0;
        _resultingRect.Width = _originalImage.Width;
        _resultingRect.Height = _originalImage.Height;
      }
    }

    /// <summary>
    /// Example: area width 400, cursor x 100, 2 clicks: zoomValue is 80, width shrinks by 80 and X
    /// moves right by 80*0.25=20, so the point under the cursor stays about where it was.
    /// </summary>
    public Image PerformZoom(int zoomClicks, int areaZoomCenterX)
    {
      Image result = null;

      if (_originalImage != null && _area != null)
      {
        var ratio = (float)areaZoomCenterX / _area.Width;
        int zoomValue = zoomClicks * ZOOM_STEP;
        _resultingRect.Width -= zoomValue;
        _resultingRect.X += (int)(zoomValue * ratio);

        if (_resultingRect.X < 0)
        {
          _resultingRect.X = 0;
        }

        // X is clamped only at zero, and width may become zero or negative with many zoom-in
        // clicks; BottomImagePanel stops zooming in before that.
        if (_resultingRect.X + _resultingRect.Width > _originalImage.Width)
        {
          _resultingRect.Width = _originalImage.Width - _resultingRect.X;
        }

        result = ImageProcessing.CreateRoi(_originalImage, _resultingRect);
      }

      return result;
    }

    /// <summary>
    /// Same window arithmetic as PerformZoom, without building the cropped image.
    /// </summary>
    public void UpdateZoom(int zoomClicks, int areaZoomCenterX)
    {
      if (_originalImage != null && _area != null)
      {
        var ratio = (float)areaZoomCenterX / _area.Width;
        int zoomValue = zoomClicks * ZOOM_STEP;
        _resultingRect.Width -= zoomValue;
        _resultingRect.X += (int)(zoomValue * ratio);

        if (_resultingRect.X < 0)
        {
          _resultingRect.X = 0;
        }

        if (_resultingRect.X + _resultingRect.Width > _originalImage.Width)
        {
          _resultingRect.Width = _originalImage.Width - _resultingRect.X;
        }
      }
    }

    /// <summary>
    /// Crops with the window left by the last Reset, PerformZoom or UpdateZoom.
    /// </summary>
    public Image GetZoom()
    {
      return ImageProcessing.CreateRoi(_originalImage, _resultingRect);
    }
  }
}
