/*
 * Wraps the functions of a native library named FFmpegLibrary, called through P/Invoke with the
 * cdecl convention, for video encoding, video decoding and writing encoded frames to a file. The
 * one shared instance is built lazily by GetInstance, and its constructor runs the native
 * initFFLibrary before any wrapper can be called. Encoders, decoders and savers are opaque IntPtr
 * handles: a create call returns one, later calls take it back, and a matching free or end call
 * closes it. Saving runs in order: CreateFFSaver, then BeginSaveEncodedFrames with a file name,
 * then SaveEncodedFrame for each frame, then EndSaveEncodedFrames.
 */
using System;
using System.Runtime.InteropServices;

namespace DorvaFen.Core.Classes.Video.FFmpeg {
    public class FFmpegLibrary {
        // Private
        private static FFmpegLibrary _instance;

        // Imports
        #region Encoder and Decoder
        [DllImport("FFmpegLibrary", CallingConvention = CallingConvention.Cdecl)]
        private static extern void initFFLibrary();

        [DllImport("FFmpegLibrary", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr createVideoEncoder(int codecID, int threadNum);

        [DllImport("FFmpegLibrary", CallingConvention = CallingConvention.Cdecl)]
        private static extern int encodeVideoFrame(IntPtr encoder, V_FRAME_TO_ENCODE input, ENCODED_V_FRAME output);

        [DllImport("FFmpegLibrary", CallingConvention = CallingConvention.Cdecl)]
        private static extern void freeEncodedFrame(ENCODED_V_FRAME frame);

        [DllImport("FFmpegLibrary", CallingConvention = CallingConvention.Cdecl)]
        private static extern void freeVideoEncoder(IntPtr encoder);

        [DllImport("FFmpegLibrary", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr createVideoDecoder(int codecID, IntPtr extraData, UInt32 extraDataSize, int threadNum);

        [DllImport("FFmpegLibrary", CallingConvention = CallingConvention.Cdecl)]
        private static extern int decodeVideoFrame(IntPtr decoder, V_FRAME_TO_DECODE input, DECODED_V_FRAME output);

        [DllImport("FFmpegLibrary", CallingConvention = CallingConvention.Cdecl)]
        private static extern void freeVideoDecoder(IntPtr decoder);
        #endregion

        #region Saver
        [DllImport("FFmpegLibrary", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr createSaver();

        [DllImport("FFmpegLibrary", CallingConvention = CallingConvention.Cdecl)]
        private static extern void createSafeFrameCopy(ENCODED_V_FRAME input, ENCODED_V_FRAME output);

        [DllImport("FFmpegLibrary", CallingConvention = CallingConvention.Cdecl)]
        private static extern int beginSaveEncodedFrames(IntPtr saver, string fileName);

        [DllImport("FFmpegLibrary", CallingConvention = CallingConvention.Cdecl)]
        private static extern void saveEncodedFrame(IntPtr saver, ENCODED_V_FRAME frame);

        [DllImport("FFmpegLibrary", CallingConvention = CallingConvention.Cdecl)]
        private static extern void freeSafeFrameCopy(ENCODED_V_FRAME frame);

        [DllImport("FFmpegLibrary", CallingConvention = CallingConvention.Cdecl)]
        private static extern void endSaveEncodedFrames(IntPtr saver);
        #endregion

        // Static Functions
        public static FFmpegLibrary GetInstance() {
            // The first call constructs the instance, and with it calls initFFLibrary. Later calls
            // return the stored object without running the native init again.
            if (FFmpegLibrary._instance == null) {
                FFmpegLibrary._instance = new FFmpegLibrary();
            }
            return FFmpegLibrary._instance;
        }

        // Encoder Functions
        public IntPtr CreateFFVideoEncoder(FFVIDEOCODECID codecID) {
            // The codec enum is cast to int, so its numeric value is the ID the native side
            // receives. The thread count is the logical processor count, for example 8 on an
            // eight-core machine.
            return createVideoEncoder((int)codecID, Environment.ProcessorCount);
        }

        public int EncodeFrame(IntPtr encoder, V_FRAME_TO_ENCODE inputFrame, ENCODED_V_FRAME outputFrame) {
            // The native int result is returned unchanged, and this wrapper does not interpret it.
            return encodeVideoFrame(encoder, inputFrame, outputFrame);
        }

        public void FreeEncodedFrame(ENCODED_V_FRAME frame) {
            // A frame whose frameData is already IntPtr.Zero is skipped, so the native free runs
            // only for a frame that still holds data.
            if (frame.frameData == IntPtr.Zero)
                return;

            freeEncodedFrame(frame);
            // These fields are zeroed after the native free. That leaves the frame in the state
            // the IntPtr.Zero check above treats as released.
            frame.frameData = IntPtr.Zero;
            frame.frameDataSize = 0;
            frame.ptr = IntPtr.Zero;
        }

        public void FreeEncoder(IntPtr encoder) {
            freeVideoEncoder(encoder);
        }

        // Decoder Functions
        public IntPtr CreateFFVideoDecoder(FFVIDEOCODECID codecID, IntPtr extraData, UInt32 extraDataSize) {
            // The extra data pointer and its byte size go to the native decoder unchanged, along
            // with the same processor-count thread setting the encoder uses.
            return createVideoDecoder((int)codecID, extraData, extraDataSize, Environment.ProcessorCount);
        }

        public int DecodeFrame(IntPtr decoder, V_FRAME_TO_DECODE inputFrame, DECODED_V_FRAME outputFrame) {
            return decodeVideoFrame(decoder, inputFrame, outputFrame);
        }

        public void FreeDecoder(IntPtr decoder) {
            freeVideoDecoder(decoder);
        }

        // Save Functions
        public IntPtr CreateFFSaver() {
            return createSaver();
        }

        public void CreateSafeFrameCopy(ENCODED_V_FRAME input, ENCODED_V_FRAME output) {
            createSafeFrameCopy(input, output);
        }

        public int BeginSaveEncodedFrames(IntPtr saver, string filename) {
            // The native int result is returned as is. The saver handle must come from
            // CreateFFSaver.
            return beginSaveEncodedFrames(saver, filename);
        }

        public void SaveEncodedFrame(IntPtr saver, ENCODED_V_FRAME frame) {
            saveEncodedFrame(saver, frame);
        }

        public void FreeSafeFrameCopy(ENCODED_V_FRAME frame) {
            freeSafeFrameCopy(frame);
        }

        public void EndSaveEncodedFrames(IntPtr saver) {
            // This closes the sequence that BeginSaveEncodedFrames opened for this saver.
            endSaveEncodedFrames(saver);
        }

        /// <summary>
        /// The constructor is private, so GetInstance is the only path that builds the object and
        /// triggers native initialization.
        /// </summary>
        private FFmpegLibrary() {
            FFmpegLibrary.initFFLibrary();
        }
    }
}
