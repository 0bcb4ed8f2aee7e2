/*
 * Shows video frames in a WinForms control. InitRenderingResources creates a DrawDIBRenderer bound
 * to this control and an FFmpeg decoder. SetRenderingFrame decodes compressed frames, passes the
 * result to an optional detached DorvaFenVideoForm, draws it, and sizes the overlay's scaling
 * rectangle to the frame. OnPaint redraws the last kept frame and then the overlay. Double-click
 * opens the detached window when allowed, and closing that window clears the reference.
 * InitRenderingResources must run before a compressed frame arrives, because the decoder is used
 * without a null check.
 */
using DorvaFen.Core.Classes.Video;
using DorvaFen.Core.Interfaces.Video;
using System;
using System.Drawing;
using System.Windows.Forms;


namespace DorvaFen.Core.Forms.Components
{
    public class TORBETORRenderingPanel : System.Windows.Forms.UserControl //-V3072
    {
        #region Внутренние переменные

        /// <summary>
        /// Created in InitRenderingResources; Render draws nothing while it is null.
        /// </summary>
        private DrawDIBRenderer _renderer;

        /// <summary>
        /// Last frame to draw, already decoded when decoding succeeded; null means OnPaint draws
        /// only the overlay.
        /// </summary>
        private FrameDescription _frameToRender;

        private IDecoder _decoder;

        /// <summary>
        /// Non-null only while the detached window is open, so double-click never opens a second
        /// one.
        /// </summary>
        private DorvaFenVideoForm _externalRenderingTarget;
        #endregion

        [System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(true), System.ComponentModel.Category("Behavior")]
        public new bool DoubleBuffered { get => base.DoubleBuffered; set => base.DoubleBuffered = value; }

        [System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(true), System.ComponentModel.Category("Behavior"),
         System.ComponentModel.Description("Разрешает выводить видео в отдельное окно")]
        public bool AllowExternalFrame { get; set; } = true;

        /// <summary>
        /// Refresh after the change so the overlay is redrawn in its new state at once.
        /// </summary>
        public bool OverlayPanelEnabled { get => overlayPanel.Enabled; set { overlayPanel.Enabled = value; this.Refresh(); } }

        public DorvaFen.Core.Interfaces.IOverlay Overlay => overlayPanel;

        public TORBETORRenderingPanel()
        {
            InitializeComponent();

            _frameToRender = null;
        }

        #region Конфигурация

        public void InitRenderingResources()
        {
            _renderer = new DrawDIBRenderer(this);
            _renderer.CreateTarget();

            _decoder = new DorvaFen.Core.Classes.Video.FFmpeg.FFmpegDecoder();
        }

        public void SetRenderingFrame(FrameDescription frame, bool useDistortionCorrection)
        {
            // Stored before the null check, so passing null drops the kept frame without drawing
            // or repainting anything.
            _frameToRender = frame;
            if(_frameToRender != null)
            {
                if (_frameToRender.Compressed)
                {
                    Classes.Video.EncodedFrame<FrameDescription> encFrame = new Classes.Video.EncodedFrame<FrameDescription>();
                    encFrame.frame = _frameToRender;

                    Classes.Video.DecodedFrame<FrameDescription> decFrame = new Classes.Video.DecodedFrame<FrameDescription>();
                    decFrame.frame = new FrameDescription();
                    // On failure the compressed frame stays in _frameToRender and is passed on
                    // unchanged.
                    if (_decoder.DecodeFrame(encFrame, decFrame))
                        _frameToRender = decFrame.frame;
                }

                // The detached window gets the decoded frame and the same correction flag.
                if (_externalRenderingTarget != null)
                    _externalRenderingTarget.SetRenderingFrame(_frameToRender, useDistortionCorrection);

                Render();
                if (_frameToRender != null)
                {
                    // Set on every frame so it follows size changes, e.g. a 1280x720 frame gives
                    // (0, 0, 1280, 720).
                    overlayPanel.ScalingRectangle = new System.Drawing.Rectangle(0, 0,
                        (int)_frameToRender.FrameWidth, (int)_frameToRender.FrameHeight);
                    overlayPanel.Repaint();
                }
            }
        }

        public void ClearRenderingFrame()
        {
            // Re-posts itself to the UI thread; the caller returns before the frame is cleared.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(ClearRenderingFrame));
                return;
            }
            // The decoder is flushed together with dropping the frame; it may still be null before
            // InitRenderingResources.
            if (_decoder != null)
                _decoder.Flush();

            _frameToRender = null;
            this.Refresh();
        }

        public void CloseRenderingResources()
        {
            if(_renderer != null)
                _renderer.FreeTarget();
            if (_decoder != null)
                _decoder.Flush();
        }
        #endregion

        /// <summary>
        /// Passes the pixel data, width, height and bits per pixel of the kept frame to the
        /// renderer; it does nothing without both.
        /// </summary>
        private void Render()
        {
            if (_frameToRender != null)
            {
                if (_renderer != null)
                    _renderer.UpdateTarget(_frameToRender.FrameData,
                    _frameToRender.FrameWidth, _frameToRender.FrameHeight, _frameToRender.FrameBPP);
            }
        }

        #region Events
        protected override void OnPaint(PaintEventArgs e)
        {
            Render();
            overlayPanel.Repaint();
        }

        private void OnDoubleClick(object sender, EventArgs e)
        {
            // Opens a detached window only when allowed and none is open, owned by this control.
            if(AllowExternalFrame && _externalRenderingTarget == null)
            {
                _externalRenderingTarget = new DorvaFenVideoForm();
                _externalRenderingTarget.FormClosed += new FormClosedEventHandler(OnExternalRenderingFormClosed);
                // Gets the current frame, which is null if none has arrived yet.
                _externalRenderingTarget.SetRenderingFrame(_frameToRender, false);
                _externalRenderingTarget.Show(this);
            }
        }

        private void OnExternalRenderingFormClosed(object sender, FormClosedEventArgs e)
        {
            _externalRenderingTarget = null;
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// The components container also holds overlayPanel, which was created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private OverlayPanel overlayPanel;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.overlayPanel = new DorvaFen.Core.Forms.Components.OverlayPanel(this.components);
            this.SuspendLayout();
            // 
            // overlayPanel
            // 
            this.overlayPanel.BackColor = System.Drawing.Color.Transparent;
            this.overlayPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.overlayPanel.Enabled = false;
            this.overlayPanel.Location = new System.Drawing.Point(0, 0);
            this.overlayPanel.Margin = new System.Windows.Forms.Padding(0);
            this.overlayPanel.Name = "overlayPanel";
            this.overlayPanel.ScalingRectangle = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.overlayPanel.Size = new System.Drawing.Size(150, 150);
            this.overlayPanel.TabIndex = 0;
            this.Controls.Add(this.overlayPanel);
            this.Name = "TORBETORRenderingPanel";
            this.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
