using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Video;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Core.Interfaces;

namespace DorvaFen.Core.Forms
{
    /// <summary>
    /// Window of one camera: shows the frames of its active source (live video or the record) and
    /// a "no signal" notice when that source has none.
    /// </summary>
    public class DorvaFenVideoForm : AnchoredForm, IRenderTarget
    {
        private readonly TORBETORRenderingPanel _renderingPanel;
        private readonly Label _noSignalLabel;
        private readonly object _frameLock = new object();
        private VideoSourceType _activeSource = VideoSourceType.Record;
        private bool _liveFramesAllowed;
        private FrameDescription _frame;

        public DorvaFenVideoForm()
        {
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            SnapDistance = 10;

            _renderingPanel = new TORBETORRenderingPanel { Dock = DockStyle.Fill, BackColor = Color.Black };
            _noSignalLabel = new Label
            {
                Dock = DockStyle.Fill,
                Text = "Нет сигнала",
                TextAlign = ContentAlignment.MiddleCenter,
                ForeColor = Color.White,
                BackColor = Color.Black,
                Visible = false
            };
            Controls.Add(_noSignalLabel);
            Controls.Add(_renderingPanel);

            _renderingPanel.InitRenderingResources();
        }

        public void ChangeNewLifeFramePermittionStatus(bool permit)
        {
            _liveFramesAllowed = permit;
        }

        public void SetActiveVideoSource(VideoSourceType type)
        {
            _activeSource = type;
        }

        public void SetVideoSourceStatus(VideoSourceType type, VideoSourceStatus status)
        {
            if (type != _activeSource)
                return;

            Invoke(() => _noSignalLabel.Visible = status == VideoSourceStatus.NoSignal);
        }

        /// <summary>
        /// Shows a frame of the active source; live frames only while they are permitted. The frame
        /// is copied, so the caller may free it when this returns.
        /// </summary>
        public void SetNewFrame(int id, VideoSourceType type, FrameDescription frame)
        {
            if (type != _activeSource || (type == VideoSourceType.Live && !_liveFramesAllowed))
                return;

            SetRenderingFrame(frame, false);
        }

        /// <summary>
        /// Shows a frame, copied so the caller may free it when this returns.
        /// </summary>
        public void SetRenderingFrame(FrameDescription frame, bool useDistortionCorrection)
        {
            if (frame == null || frame.FrameData == IntPtr.Zero || frame.FrameLength == 0)
                return;

            lock (_frameLock)
            {
                var copy = new FrameDescription
                {
                    FrameData = Marshal.AllocHGlobal((int)frame.FrameLength),
                    FrameLength = frame.FrameLength,
                    FrameWidth = frame.FrameWidth,
                    FrameHeight = frame.FrameHeight,
                    FrameBPP = frame.FrameBPP,
                    FrameHeader = frame.FrameHeader,
                    Compressed = frame.Compressed,
                    NeedFlip = frame.NeedFlip,
                    DT = frame.DT
                };
                var bytes = new byte[frame.FrameLength];
                Marshal.Copy(frame.FrameData, bytes, 0, bytes.Length);
                Marshal.Copy(bytes, 0, copy.FrameData, bytes.Length);

                Invoke(() => _renderingPanel.SetRenderingFrame(copy, useDistortionCorrection));
                FreeFrame();
                _frame = copy;
            }
        }

        public void Clear()
        {
            Invoke(() => _renderingPanel.ClearRenderingFrame());
            lock (_frameLock)
            {
                FreeFrame();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _renderingPanel.CloseRenderingResources();
            lock (_frameLock)
            {
                FreeFrame();
            }
            base.Dispose(disposing);
        }

        private void FreeFrame()
        {
            if (_frame != null)
                Marshal.FreeHGlobal(_frame.FrameData);
            _frame = null;
        }

        private void Invoke(Action action)
        {
            if (InvokeRequired)
                base.Invoke(action);
            else
                action();
        }
    }
}
