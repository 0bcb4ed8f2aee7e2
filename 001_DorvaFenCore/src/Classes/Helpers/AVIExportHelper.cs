/*
 * Exports one inspection to a dated folder as one AVI file per camera record map plus a scaled
 * JPEG of the cropped bottom image. StartSelectedRecordExport creates the folder and a progress
 * panel on the calling thread, then runs RecordExportTaskFunc on the thread pool. That task crops
 * the bottom image to find where the vehicle appears, turns those image rows into a bottom-camera
 * record range, and takes every other camera's full range. Each frame is read from the data
 * source, decoded by DecodeFromStream and appended. Compression options chosen for the first file
 * are copied with SaveCompressOptions and reused for the rest.
 */
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Images;
using DorvaFen.Core.Classes.Video;
using DorvaFen.Core.Classes.Video.Avi;
using DorvaFen.Core.Classes.Video.FFmpeg;
using DorvaFen.Core.Forms;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Core.Interfaces;
using DorvaFen.Core.Interfaces.Inspection;
using DorvaFen.Core.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DorvaFen.Core.Classes.Helpers
{
    public static class AVIExportHelper
    {
        /// <summary>
        /// Shared by all exports; frame and stream errors are logged here instead of being thrown
        /// to the caller.
        /// </summary>
        private static readonly ILogger _logger = new NLogLogger(typeof(AVIExportHelper).ToString());

        /// <summary>
        /// Invoked once, asynchronously, after a finished export; the early-return paths of the
        /// export task never call it.
        /// </summary>
        public delegate void ExportTaskFinished();

        /// <summary>
        /// Export plan for one camera: which record map to read, the first and last records, and
        /// how many frames the write loop and the progress bar count for it.
        /// </summary>
        private class ExportHelper
        {
            public Int32 RecordId { get; set; }
            public RecordInfo FirstRecord { get; set; }
            public RecordInfo LastRecord { get; set; }
            /// <summary>
            /// Last record number minus first, so records 10..60 give 50; the write loop then
            /// produces 50 frames, records 10 through 59.
            /// </summary>
            public UInt32 FrameCount { get; set; }
        }

        /// <summary>
        /// Returns as soon as the export is queued; the work continues on a thread pool task and
        /// reports through the shared progress form. ratio scales only the height of the saved
        /// bottom.jpg.
        /// </summary>
        public static void StartSelectedRecordExport(IWin32Window window, ExportRequestEventArgs args, double ratio, IInspectionDataSource source, ExportTaskFinished exportTaskFinishedCb = null)
        {
            RecordMapHelper maps = source.RecordMapHelper;
            String expPath = args.ExportPath;
            DateTime dateTime = source.InspectionDateTime;
            // Builds Year\Month\Day\HH_MM_SS under the export path, e.g. 2021\03\07\14_05_09, so
            // exports of different inspections land in separate folders.
            // The separators are the system's, since the photo is saved by GDI+, which maps none.
            String path = String.Format("{0}\\{1:D4}\\{2:D2}\\{3:D2}\\{4:D2}_{5:D2}_{6:D2}", expPath, dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second).Replace('\\', Path.DirectorySeparatorChar);

            // Creates every missing level of the dated path and keeps folders that exist; video
            // files already there are deleted and rewritten per camera.
            Directory.CreateDirectory(path);

            TaskProgressPanel tpp = new TaskProgressPanel();
            TasksProgressDisplayForm tsf = TasksProgressDisplayForm.GetInstance();
            tsf.ShowOnScreen(window);
            tsf.AddTaskProgressPanel(tpp);

            // The handle is read here, on the calling UI thread, and passed on as a plain value,
            // so the worker can parent the compression dialog without reaching into the form from
            // another thread.
            IntPtr hwnd = tsf.Handle;

            Task.Run(() => RecordExportTaskFunc(path, tpp, hwnd, ratio, source, exportTaskFinishedCb));

        }

        /// <summary>
        /// Copies Length bytes from one unmanaged block to another.
        /// </summary>
        private static void CopyMemory(IntPtr Destination, IntPtr Source, uint Length)
        {
            var bytes = new byte[Length];
            Marshal.Copy(Source, bytes, 0, bytes.Length);
            Marshal.Copy(bytes, 0, Destination, bytes.Length);
        }

        /// <summary>
        /// Copies the option fields and gives target its own unmanaged copies of the format and
        /// parameter blocks, so target stays usable after the stream that owned source is closed.
        /// Every block allocated here must later be released with FreeCompressOptions on target; a
        /// zero size leaves that pointer field as target had it.
        /// </summary>
        private static void SaveCompressOptions(ref Avi.AVICOMPRESSOPTIONS source, ref Avi.AVICOMPRESSOPTIONS target)
        {
            target.dwBytesPerSecond = source.dwBytesPerSecond;
            target.dwFlags = source.dwFlags;
            target.dwInterleaveEvery = source.dwInterleaveEvery;
            target.dwKeyFrameEvery = source.dwKeyFrameEvery;
            target.dwQuality = source.dwQuality;
            target.fccHandler = source.fccHandler;
            target.fccType = source.fccType;
            if (source.cbFormat > 0)
            {
                target.cbFormat = source.cbFormat;
                target.lpFormat = Marshal.AllocHGlobal((int)source.cbFormat);
                CopyMemory(target.lpFormat, source.lpFormat, source.cbFormat);
            }
            if (source.cbParms > 0)
            {
                target.cbParms = source.cbParms;
                target.lpParms = Marshal.AllocHGlobal((int)source.cbParms);
                CopyMemory(target.lpParms, source.lpParms, source.cbParms);
            }
        }

        /// <summary>
        /// Frees only blocks whose size is nonzero, which are the ones SaveCompressOptions
        /// allocated; a default struct frees nothing.
        /// </summary>
        private static void FreeCompressOptions(ref Avi.AVICOMPRESSOPTIONS options)
        {
            if (options.cbFormat > 0)
            {
                Marshal.FreeHGlobal(options.lpFormat);
            }
            if (options.cbParms > 0)
            {
                Marshal.FreeHGlobal(options.lpParms);
            }
        }

        private static void RecordExportTaskFunc(String path, TaskProgressPanel tpp, IntPtr hwnd, double ratio, IInspectionDataSource source, ExportTaskFinished cb)
        {
            // An uninitialized source exits without any progress update or callback.
            if (!source.IsInitialized)
                return;

            tpp.SetTaskDescription(String.Format("{0} - {1}", source.InspectionDateTime, source.GetMatchingNumber(0)));

            // Идентификатор записи нижней камеры.
            int botId;

            // Найдем границы записи внутри нижней камеры, где появляется кузов автомобиля. 
            CropResults results = new CropResults();
            // results receives the row range of the vehicle inside the center bottom image; the
            // cropped bitmap is kept to write bottom.jpg at the end.
            Bitmap img = (Bitmap)ImageProcessing.CropImage(Image.FromStream(source.GetBottomImage(BottomImagePosition.Center, 1)), ref results, CropAlgo.YP2);
            botId = source.BottomCaptureId;
            var botMap = source.BottomCaptureMap;
            RecordMap map;

            RecordCropBounds bounds = results.RecordBounds;
            // Вычнсляем границы записей нижней камеры через соответствующий коэффициет между фреймами верхней и нижней камер 
            var recordRatio = source.ImageToRecordRatio;
            // Image rows become record indices, e.g. row 1200 with a ratio of 4 gives record 300.
            bounds.Begin = (uint)(bounds.Begin / recordRatio);
            bounds.End = (uint)(bounds.End / recordRatio);

            // Определим границы записей в карте записей для нижней камеры.
            var indexBegin = (int)(bounds.Begin < 0 ? 0 : (bounds.Begin >= botMap.RecordsCount ? botMap.RecordsCount - 1 : bounds.Begin));
            // Both ends are capped at the last record index, e.g. an End of 1050 on a 1000-record
            // map becomes 999.
            var indexEnd = (int)(bounds.End >= botMap.RecordsCount ? botMap.RecordsCount - 1 : bounds.End);

            var lenght = (uint)(indexEnd - indexBegin);

            // Первыая и последняя записи 
            RecordInfo startRecord = botMap.Records[indexBegin];
            RecordInfo endRecord = botMap.Records[indexEnd];

            // Получим экспортируемые записи и фреймы для всех видов.
            List<ExportHelper> helpers = new List<ExportHelper>()
            {
                new ExportHelper()
                {
                    RecordId = botId,
                    FirstRecord = startRecord,
                    LastRecord = endRecord,
                    FrameCount = lenght,
                },
            };
            var allFrames = lenght;
            // Every camera other than the bottom one is exported over its whole map, from its
            // first record to its last.
            foreach(int recordId in source.RecordMapHelper.RecordIDs)
            {
                if (recordId == botId)
                    continue;

                map = source.RecordMapHelper[recordId];

                ExportHelper helper = new ExportHelper()
                {
                    RecordId = recordId,
                    FirstRecord = map.Records[0],
                    LastRecord = map.Records[(int)(map.RecordsCount - 1)],
                };
                helper.FrameCount = (uint)((map.GetRecordNumber(helper.LastRecord) - map.GetRecordNumber(helper.FirstRecord)));
                helpers.Add(helper);
                allFrames += helper.FrameCount;
            }
            // В основе таймлайн съехал на один фрейм
            allFrames++;


            // The bar's maximum is the sum of the frame counts of all cameras plus one.
            tpp.SetTaskMaxProgressValue((int)allFrames);
            tpp.SetTaskProgressValue(0);

            // Options chosen for the first file. A zero fccHandler means none have been captured
            // yet, so the dialog is shown again for the next file.
            Avi.AVICOMPRESSOPTIONS oldOpts = default(Avi.AVICOMPRESSOPTIONS);
            foreach (ExportHelper helper in helpers)
            {
                // Опции компрессии.
                Avi.AVICOMPRESSOPTIONS compOpts = default(Avi.AVICOMPRESSOPTIONS);
                // A fresh decoder per camera, shared by all frames of that camera's file.
                FFmpegDecoder decoder = new FFmpegDecoder();
                // Текущая запись.
                map = source.RecordMapHelper[helper.RecordId];
                startRecord = helper.FirstRecord;
                // Position of the first exported record in this map; later frames are addressed as
                // index + j.
                var index = map.GetRecordNumber(startRecord);
                var dt1 = new DateTime(startRecord.RecordTime);
                var dt2 = new DateTime(helper.LastRecord.RecordTime);
                // The bottom camera is always written at 50 fps. The others derive a rate from
                // their frame count over their own first-to-last span, e.g. 600 frames over 20 s
                // give 30 fps.
                int fps = helper.RecordId == botId ? 50 : (int)(helper.FrameCount / (dt2 - dt1).TotalSeconds);
                var filename = $@"{path}\video_{helper.RecordId}.avi";
                if (File.Exists(filename)) File.Delete(filename);
                AviManager aviFile = new AviManager(filename, false);
                using (MemoryStream ms = source.GetViewImage(helper.RecordId, index))
                {
                    // A nonzero RecordCompressed is what sets the decoder's flip flag.
                    Bitmap curBitmap = DecodeFromStream(ms, startRecord.RecordCompressed != 0, decoder);

                    try
                    {
                        // Для первого фрейма выведем окно диалога с опциями компрессии.
                        if (oldOpts.fccHandler == 0)
                        {
                            // The stream is created with the window handle; its resulting
                            // compression options are then copied into oldOpts with their own
                            // unmanaged blocks.
                            aviFile.AddVideoStream(true, fps, curBitmap, hwnd);
                            Avi.AVICOMPRESSOPTIONS opts = aviFile.GetOpenStream(0).CompressOptions;
                            SaveCompressOptions(ref opts, ref oldOpts);
                        }
                        // Для последующих фреймов применим те же опции компрессии.
                        else
                        {
                            // Each later file gets a fresh copy of the kept options, which is
                            // freed once that file is closed.
                            SaveCompressOptions(ref oldOpts, ref compOpts);
                            aviFile.AddVideoStream(compOpts, fps, curBitmap);
                        }

                        tpp.IncTaskProgess(1);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error("", ex);
                        // A failure on a file's first frame deletes that partial file and ends the
                        // whole export: later cameras, bottom.jpg and the callback are skipped,
                        // and the bar is set to its maximum with false where the success path
                        // passes true.
                        aviFile.Close();
                        File.Delete($@"{path}\video_{helper.RecordId}.avi");
                        tpp.SetTaskProgressValue((int)allFrames, false);
                        return;
                    }
                    finally
                    {
                        curBitmap?.Dispose();
                    }
                }
                // Appends frames 1 to FrameCount - 1 to stream 0. A failing frame is logged and
                // skipped, so one bad record does not stop the file.
                for (uint j = 1; j < helper.FrameCount; j++)
                {
                    try
                    {
                        // Сформируем следующий фрейм из записимости от типа записи(сжатый или сырой),
                        // распакуем его для сжатых записей и обработаем.
                        startRecord = map.Records[(int)(index + j)];

                        using (MemoryStream ms = source.GetViewImage(helper.RecordId, (int)(index + j)))
                        {
                            Bitmap curBitmap = DecodeFromStream(ms, startRecord.RecordCompressed != 0, decoder);
                            try
                            {
                                // An error while adding still counts the frame as progress; an
                                // error while reading or decoding lands in the outer catch, which
                                // does not.
                                aviFile.GetOpenStream(0).AddFrame(curBitmap);
                            }
                            catch (Exception ecx)
                            {
                                _logger.Error("", ecx);
                            }
                            curBitmap?.Dispose();

                            // Операция сохранения файла выполняется синхронно так, что при сохранении
                            // следующий фрейм добавлен не будет.

                            tpp.IncTaskProgess(1);
                        }
                    }
                    catch (Exception ecx)
                    {
                        _logger.Error("", ecx);
                    }
                }
                // Закроем и сохраним AVI файл.
                aviFile.Close();
                // Releases this file's copied option blocks after Close, since the stream no
                // longer needs them.
                FreeCompressOptions(ref compOpts);
            }
            // The kept blocks in oldOpts are released once, after the last file.
            FreeCompressOptions(ref oldOpts);
            // Обработаем фотографию.
            Bitmap destBmp = new Bitmap(img.Width, (int)(img.Height * ratio), img.PixelFormat);
            using (Graphics g = Graphics.FromImage(destBmp))
            {
                g.DrawImage(img, 0, 0, destBmp.Width, destBmp.Height);
            }
            // Сохраняем файл в формате JPEG.
            destBmp.Save(Path.Combine(path, "bottom.jpg"), ImageFormat.Jpeg);

            tpp.SetTaskProgressValue((int)allFrames, true);
            // BeginInvoke runs the callback asynchronously, so this task ends without waiting for
            // it.
            cb?.BeginInvoke(null, null);
        }

        /// <summary>
        /// Decodes one stored frame into a managed Bitmap, or returns null when the decoder reports
        /// failure. The position is reset first, so a stream that was already read still decodes
        /// from its start. Its bytes are copied into an unmanaged block for the decoder, and that
        /// block is freed before returning.
        /// </summary>
        private static Bitmap DecodeFromStream(MemoryStream stream, bool needFlip, FFmpegDecoder decoder)
        {
            stream.Position = 0;

            Bitmap bmp = null;

            // Compressed is set for every frame; only the flip flag comes from the record.
            FrameDescription description = new FrameDescription()
            {
                Compressed = true,
                NeedFlip = needFlip,
                FrameLength = (ulong)stream.Length,
                FrameData = Marshal.AllocHGlobal((int)stream.Length),
            };
            byte[] buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            Marshal.Copy(buffer, 0, description.FrameData, buffer.Length);

            EncodedFrame<FrameDescription> srcFrame = new EncodedFrame<FrameDescription>() { frame = description };
            DecodedFrame<FrameDescription> dstFrame = new DecodedFrame<FrameDescription>() { frame = new FrameDescription() };
            if (decoder.DecodeFrame(srcFrame, dstFrame))
            {
                // The decoded frame is rebuilt as header bytes followed by pixel data, so
                // Image.FromStream can parse it as a complete image file. The pixels are copied
                // out, since the stream is disposed here.
                buffer = new byte[(long)dstFrame.frame.FrameLength + dstFrame.frame.FrameHeader.Length];
                dstFrame.frame.FrameHeader.CopyTo(buffer, 0);
                Marshal.Copy(dstFrame.frame.FrameData, buffer, dstFrame.frame.FrameHeader.Length, (int)dstFrame.frame.FrameLength);
                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    ms.Position = 0;
                    // new Bitmap(image) copies the pixels, so the result outlives both the image
                    // and its stream.
                    using (var image = Image.FromStream(ms))
                        bmp = new Bitmap(image);
                }
            }

            // Freed whether or not decoding succeeded.
            Marshal.FreeHGlobal(description.FrameData);

            return bmp;
        }
    }
}
