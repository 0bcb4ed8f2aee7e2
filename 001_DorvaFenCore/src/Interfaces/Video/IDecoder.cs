using DorvaFen.Core.Classes.Video;

namespace DorvaFen.Core.Interfaces.Video
{
    /// <summary>
    /// Turns compressed frames into raw pictures.
    /// </summary>
    public interface IDecoder
    {
        bool DecodeFrame(EncodedFrame<FrameDescription> input, DecodedFrame<FrameDescription> output);

        void Flush();
    }
}
