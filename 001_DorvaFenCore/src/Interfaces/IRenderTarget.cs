using DorvaFen.Core.Classes.Video;

namespace DorvaFen.Core.Interfaces
{
    /// <summary>
    /// Source of the frames a render target shows.
    /// </summary>
    public enum VideoSourceType
    {
        Live,
        Record
    }

    /// <summary>
    /// Whether a video source delivers frames.
    /// </summary>
    public enum VideoSourceStatus
    {
        Ok,
        NoSignal
    }

    /// <summary>
    /// A window that shows the frames of one camera.
    /// </summary>
    public interface IRenderTarget
    {
        void SetVideoSourceStatus(VideoSourceType type, VideoSourceStatus status);

        void SetNewFrame(int id, VideoSourceType type, FrameDescription frame);
    }
}
