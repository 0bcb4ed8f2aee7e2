using System.Drawing;

namespace DorvaFen.Core.Interfaces
{
    /// <summary>
    /// Marks drawn over a video frame.
    /// </summary>
    public interface IOverlay
    {
        /// <summary>
        /// The returned id is what RemoveRect takes; filled rects and texts use their own Remove
        /// methods.
        /// </summary>
        int AddRect(Color color, Rectangle rect);

        void RemoveRect(int rectId);

        int AddFilledRect(Color color, Rectangle rect);

        void RemoveFilledRect(int rectId);

        int AddOverlayText(Font f, Brush br, Point pt, string text);

        void RemoveOverlayText(int textId);
    }
}
