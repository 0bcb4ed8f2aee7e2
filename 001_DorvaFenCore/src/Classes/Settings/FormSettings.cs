/*
 * Stores one window's saved position, size, snap edge and visibility, matched to its window by the
 * Id string.
 */
using DorvaFen.Core.Forms;

namespace DorvaFen.Core.Classes.Settings
{
    public class FormSettings
    {
        public string Id { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
        
        public SnapLocation SnapEdge { get; set; }

        public bool ShouldShown { get; set; }

        /// <summary>
        /// Defaults describe a 200 by 300 window at 0,0 with an empty Id, no snapping and visible.
        /// </summary>
        public FormSettings()
        {
            Id = string.Empty;
            X = 0;
            Y = 0;
            Width = 200;
            Height = 300;
            SnapEdge = SnapLocation.None;
            ShouldShown = true;
        }
    }
}
