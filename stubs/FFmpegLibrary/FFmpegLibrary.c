/*
 * Replacement for the native FFmpegLibrary, which cannot be had here: the exports that
 * FFmpegLibrary.cs declares, handing the work on to the FFmpeg libraries. Raw frames are rows of
 * BGR pixels, the first row at the top. The encoder makes H.264 in 4:4:4 at quantizer 0, so a
 * picture decodes back almost unchanged; the saver writes the encoded frames into a file whose
 * container follows the file name's extension.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <libavcodec/avcodec.h>
#include <libavformat/avformat.h>
#include <libavutil/opt.h>
#include <libswscale/swscale.h>

#define FRAME_RATE 25

typedef struct { uint8_t *frameData; int width; int height; int bpp; } V_FRAME_TO_ENCODE;
typedef struct { uint8_t *frameData; int frameDataSize; int isKeyFrame; int64_t pts; int width; int height; AVPacket *ptr; } ENCODED_V_FRAME;
typedef struct { uint8_t *frameData; int frameDataSize; int64_t pts; } V_FRAME_TO_DECODE;
typedef struct { uint8_t *frameData; int frameDataSize; int width; int height; int bpp; int64_t pts; } DECODED_V_FRAME;

typedef struct {
    AVCodecContext *context;
    AVFrame *frame;
    AVPacket *packet;
    struct SwsContext *scaler;
    int threads;
    int64_t frames;
    uint8_t *picture;
} Codec;

typedef struct {
    AVFormatContext *format;
    AVStream *stream;
    char *fileName;
    int64_t frames;
} Saver;

static enum AVCodecID codec_id(int id)
{
    (void)id; /* FFVIDEOCODECID.H264 */
    return AV_CODEC_ID_H264;
}

void initFFLibrary(void)
{
    av_log_set_level(AV_LOG_ERROR);
}

void *createVideoEncoder(int codecID, int threadNum)
{
    const AVCodec *codec = avcodec_find_encoder(codec_id(codecID));
    Codec *encoder;

    if (!codec)
        return NULL;
    encoder = calloc(1, sizeof(Codec));
    encoder->context = avcodec_alloc_context3(codec);
    encoder->frame = av_frame_alloc();
    encoder->packet = av_packet_alloc();
    encoder->threads = threadNum;
    return encoder;
}

/* Opens the encoder for the size of the first frame. */
static int open_encoder(Codec *encoder, const V_FRAME_TO_ENCODE *input)
{
    AVCodecContext *c = encoder->context;

    c->width = input->width;
    c->height = input->height;
    c->pix_fmt = AV_PIX_FMT_YUV444P;
    c->time_base = (AVRational){1, FRAME_RATE};
    c->framerate = (AVRational){FRAME_RATE, 1};
    c->gop_size = FRAME_RATE;
    c->max_b_frames = 0;
    c->thread_count = encoder->threads;
    av_opt_set(c->priv_data, "preset", "ultrafast", 0);
    av_opt_set(c->priv_data, "tune", "zerolatency", 0);
    av_opt_set(c->priv_data, "qp", "0", 0);
    if (avcodec_open2(c, c->codec, NULL) < 0)
        return -1;

    encoder->frame->format = c->pix_fmt;
    encoder->frame->width = c->width;
    encoder->frame->height = c->height;
    if (av_frame_get_buffer(encoder->frame, 0) < 0)
        return -1;
    encoder->scaler = sws_getContext(c->width, c->height, AV_PIX_FMT_BGR24, c->width, c->height, c->pix_fmt, SWS_POINT, NULL, NULL, NULL);
    return encoder->scaler ? 0 : -1;
}

/* Returns 0 with a frame in output, 1 when the encoder gave no frame yet, a negative error else. */
int encodeVideoFrame(void *handle, const V_FRAME_TO_ENCODE *input, ENCODED_V_FRAME *output)
{
    Codec *encoder = handle;
    const uint8_t *source[1];
    int stride[1], result;

    if (!encoder || !input || !output || input->bpp != 24)
        return -1;
    if (!avcodec_is_open(encoder->context) && open_encoder(encoder, input) < 0)
        return -1;
    if (av_frame_make_writable(encoder->frame) < 0)
        return -1;

    source[0] = input->frameData;
    stride[0] = input->width * 3;
    sws_scale(encoder->scaler, source, stride, 0, input->height, encoder->frame->data, encoder->frame->linesize);
    encoder->frame->pts = encoder->frames++;

    if ((result = avcodec_send_frame(encoder->context, encoder->frame)) < 0)
        return result;
    result = avcodec_receive_packet(encoder->context, encoder->packet);
    if (result == AVERROR(EAGAIN))
        return 1;
    if (result < 0)
        return result;

    output->ptr = av_packet_clone(encoder->packet);
    av_packet_unref(encoder->packet);
    output->frameData = output->ptr->data;
    output->frameDataSize = output->ptr->size;
    output->isKeyFrame = (output->ptr->flags & AV_PKT_FLAG_KEY) != 0;
    output->pts = output->ptr->pts;
    output->width = encoder->context->width;
    output->height = encoder->context->height;
    return 0;
}

void freeEncodedFrame(ENCODED_V_FRAME *frame)
{
    av_packet_free(&frame->ptr);
}

static void free_codec(Codec *codec)
{
    if (!codec)
        return;
    avcodec_free_context(&codec->context);
    av_frame_free(&codec->frame);
    av_packet_free(&codec->packet);
    sws_freeContext(codec->scaler);
    free(codec->picture);
    free(codec);
}

void freeVideoEncoder(void *encoder)
{
    free_codec(encoder);
}

void *createVideoDecoder(int codecID, const void *extraData, uint32_t extraDataSize, int threadNum)
{
    const AVCodec *codec = avcodec_find_decoder(codec_id(codecID));
    Codec *decoder;

    if (!codec)
        return NULL;
    decoder = calloc(1, sizeof(Codec));
    decoder->context = avcodec_alloc_context3(codec);
    decoder->context->thread_count = threadNum;
    decoder->context->thread_type = FF_THREAD_SLICE;
    decoder->context->flags |= AV_CODEC_FLAG_LOW_DELAY;
    if (extraData && extraDataSize) {
        decoder->context->extradata = av_mallocz(extraDataSize + AV_INPUT_BUFFER_PADDING_SIZE);
        memcpy(decoder->context->extradata, extraData, extraDataSize);
        decoder->context->extradata_size = (int)extraDataSize;
    }
    decoder->frame = av_frame_alloc();
    decoder->packet = av_packet_alloc();
    if (avcodec_open2(decoder->context, codec, NULL) < 0) {
        free_codec(decoder);
        return NULL;
    }
    return decoder;
}

/* Returns 0 with a picture in output, 1 when the decoder gave no picture yet, a negative error else.
 * The picture belongs to the decoder and stays valid until its next call. */
int decodeVideoFrame(void *handle, const V_FRAME_TO_DECODE *input, DECODED_V_FRAME *output)
{
    Codec *decoder = handle;
    AVFrame *frame;
    uint8_t *target[1];
    int stride[1], result;

    if (!decoder || !input || !output)
        return -1;
    if (av_new_packet(decoder->packet, input->frameDataSize) < 0)
        return -1;
    memcpy(decoder->packet->data, input->frameData, input->frameDataSize);
    decoder->packet->pts = input->pts;
    result = avcodec_send_packet(decoder->context, decoder->packet);
    av_packet_unref(decoder->packet);
    if (result < 0)
        return result;
    result = avcodec_receive_frame(decoder->context, decoder->frame);
    if (result == AVERROR(EAGAIN))
        return 1;
    if (result < 0)
        return result;

    frame = decoder->frame;
    decoder->scaler = sws_getCachedContext(decoder->scaler, frame->width, frame->height, frame->format,
                                           frame->width, frame->height, AV_PIX_FMT_BGR24, SWS_POINT, NULL, NULL, NULL);
    free(decoder->picture);
    decoder->picture = malloc((size_t)frame->width * frame->height * 3);
    target[0] = decoder->picture;
    stride[0] = frame->width * 3;
    sws_scale(decoder->scaler, (const uint8_t * const *)frame->data, frame->linesize, 0, frame->height, target, stride);

    output->frameData = decoder->picture;
    output->frameDataSize = frame->width * frame->height * 3;
    output->width = frame->width;
    output->height = frame->height;
    output->bpp = 24;
    output->pts = frame->pts;
    av_frame_unref(frame);
    return 0;
}

void freeVideoDecoder(void *decoder)
{
    free_codec(decoder);
}

void *createSaver(void)
{
    return calloc(1, sizeof(Saver));
}

void createSafeFrameCopy(const ENCODED_V_FRAME *input, ENCODED_V_FRAME *output)
{
    *output = *input;
    output->ptr = av_packet_alloc();
    av_new_packet(output->ptr, input->frameDataSize);
    memcpy(output->ptr->data, input->frameData, input->frameDataSize);
    output->frameData = output->ptr->data;
}

void freeSafeFrameCopy(ENCODED_V_FRAME *frame)
{
    av_packet_free(&frame->ptr);
}

int beginSaveEncodedFrames(void *handle, const char *fileName)
{
    Saver *saver = handle;

    if (!saver || avformat_alloc_output_context2(&saver->format, NULL, NULL, fileName) < 0)
        return -1;
    saver->fileName = strdup(fileName);
    saver->frames = 0;
    return 0;
}

/* Opens the file for the size of the first frame. */
static int open_file(Saver *saver, const ENCODED_V_FRAME *frame)
{
    AVCodecParameters *parameters;

    saver->stream = avformat_new_stream(saver->format, NULL);
    parameters = saver->stream->codecpar;
    parameters->codec_type = AVMEDIA_TYPE_VIDEO;
    parameters->codec_id = AV_CODEC_ID_H264;
    parameters->width = frame->width;
    parameters->height = frame->height;
    parameters->format = AV_PIX_FMT_YUV444P;
    saver->stream->time_base = (AVRational){1, FRAME_RATE};
    saver->stream->avg_frame_rate = (AVRational){FRAME_RATE, 1};
    if (avio_open(&saver->format->pb, saver->fileName, AVIO_FLAG_WRITE) < 0)
        return -1;
    return avformat_write_header(saver->format, NULL) < 0 ? -1 : 0;
}

void saveEncodedFrame(void *handle, const ENCODED_V_FRAME *frame)
{
    Saver *saver = handle;
    AVPacket *packet;

    if (!saver || !saver->format || (!saver->stream && open_file(saver, frame) < 0))
        return;
    packet = av_packet_alloc();
    av_new_packet(packet, frame->frameDataSize);
    memcpy(packet->data, frame->frameData, frame->frameDataSize);
    packet->stream_index = saver->stream->index;
    packet->pts = packet->dts = av_rescale_q(saver->frames++, (AVRational){1, FRAME_RATE}, saver->stream->time_base);
    packet->duration = av_rescale_q(1, (AVRational){1, FRAME_RATE}, saver->stream->time_base);
    if (frame->isKeyFrame)
        packet->flags |= AV_PKT_FLAG_KEY;
    av_interleaved_write_frame(saver->format, packet);
    av_packet_free(&packet);
}

void endSaveEncodedFrames(void *handle)
{
    Saver *saver = handle;

    if (!saver)
        return;
    if (saver->format) {
        if (saver->stream)
            av_write_trailer(saver->format);
        if (saver->format->pb)
            avio_closep(&saver->format->pb);
        avformat_free_context(saver->format);
    }
    free(saver->fileName);
    free(saver);
}
