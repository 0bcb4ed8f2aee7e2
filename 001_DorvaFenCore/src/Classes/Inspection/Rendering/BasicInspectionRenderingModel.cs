/*
 * Base for an inspection playback model: at a playback index it asks the IInspectionDataSource for
 * one frame stream per capture id, copies each into unmanaged memory and raises RenderRequested,
 * then signals a bottom-image refresh and the player-control state. A VideoPlaybackTimer ticking
 * every 40 ms calls the subclass's OnPlaybackTimerTick, and subclasses also supply the state
 * snapshot and temporary data sources. It further filters recorded entries by plate number or by
 * presence of detections, and groups detections into rectangles for drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Helpers;
using DorvaFen.Core.Classes.Images;
using DorvaFen.Core.Classes.Video;
using DorvaFen.Core.Forms.Components;
using DorvaFen.Core.Interfaces;
using DorvaFen.Core.Interfaces.ImageAnalyzers;
using DorvaFen.Core.Interfaces.Inspection;
using DorvaFen.Core.Interfaces.Providers;
using DorvaFen.Core.Utilities;

namespace DorvaFen.Core.Classes.Inspection.Rendering
{
  public abstract class BasicInspectionRenderingModel<TProvider> : IInspectionRenderingModel, IDisposable where TProvider : IDataProvider
  {
    protected static ILogger Logger = new NLogLogger(typeof(IInspectionRenderingModel).ToString());

    public event RenderRequestionEventHandler RenderRequested;
    public event EventHandler<PlayerControlsStateChangedEventArgs> PlayerControlsStateChanged;
    public event EventHandler RefreshBottomImage;
    public event EventHandler Disposed;
    public event ErrorOccurredEventHandler ErrorOccurred;
    public event BottomImageUpdatedEventHandler BottomImageUpdated;

    /// <summary>
    /// Holds the system id given to the constructor and is passed to the data provider as the
    /// channel.
    /// </summary>
    protected int Channel;
    protected VideoPlaybackTimer PlaybackTimer;
    protected TProvider DataProvider;
    protected IInspectionDataSource InspectionDataSource;

    protected abstract void OnRecordsProcessed();
    public abstract void OnAppInitializeArgsUpdated(AppInitializeArgs args);
    protected abstract void OnPlaybackTimerTick(object sender, EventArgs e);
    protected abstract PlayerControlsStateChangedEventArgs GetCurrentPlayerState();
    protected abstract IInspectionDataSource CreateTemporalDataSourceObject();

    protected virtual void InvokeRefreshBottomImage()
    {
      RefreshBottomImage?.Invoke(this, EventArgs.Empty);
    }

    protected virtual void InvokeRenderRequested(int id, FrameDescription frame)
    {
      RenderRequested?.Invoke(id, frame);
    }

    protected virtual void InvokePlayerControlsStateChanged(PlayerControlsStateChangedEventArgs e)
    {
      PlayerControlsStateChanged?.Invoke(this, e);
    }

    protected virtual void InvokeDisposed()
    {
      Disposed?.Invoke(this, EventArgs.Empty);
    }

    protected virtual void InvokeErrorOccurred(string descr, Exception exception)
    {
      ErrorOccurred?.Invoke(descr, exception);
    }

    protected virtual void InvokeBottomImageUpdated(Image img, BottomImagePosition position)
    {
      BottomImageUpdated?.Invoke(img, position);
    }

    protected BasicInspectionRenderingModel(int systemId, TProvider dataProvider)
    {
      Channel = systemId;
      DataProvider = dataProvider;
      PlaybackTimer = new VideoPlaybackTimer(OnPlaybackTimerTick, 40);
    }

    /// <summary>
    /// Frame memory lives only for the RenderRequested call and is freed right after, so handlers
    /// must copy the data before returning. Compressed frames are flagged for flipping except those
    /// of the bottom capture. An empty stream gives FrameLength 0, which InspectionTargetsRenderer
    /// reports as NoSignal.
    /// </summary>
    protected void RenderFromStream(int id, Stream stream, bool compressed)
    {
      if (stream == null)
      {
        return;
      }
      var dataLen = (ulong)stream.Length;
      var fd = new FrameDescription
      {
        Compressed = compressed,
        NeedFlip = compressed && id != InspectionDataSource.BottomCaptureId,
        FrameLength = dataLen,
        FrameData = Marshal.AllocHGlobal((int)stream.Length)
      };

      var buffer = new byte[32768]; // 32k

      var left = (int)stream.Length;
      var offset = 0;

      // Copies from the stream's current position in 32 KB chunks into the unmanaged buffer at the
      // running offset.
      while (left > 0)
      {
        var currentFramePosition = IntPtr.Add(fd.FrameData, offset);
        var cnt = left > buffer.Length ? buffer.Length : left;
        stream.Read(buffer, 0, cnt);
        Marshal.Copy(buffer, 0, currentFramePosition, cnt);
        offset += cnt;
        left -= cnt;
      }

      InvokeRenderRequested(id, fd);
      Marshal.FreeHGlobal(fd.FrameData);
    }

    /// <summary>
    /// Each returned stream is disposed after it is rendered; a null container renders nothing and
    /// raises neither the refresh nor the state event.
    /// </summary>
    protected void UpdateViewImages(int currentPlaybackIdx, RecordCropBounds cropBounds)
    {
      var imagesContainer = InspectionDataSource.GetViewImages(currentPlaybackIdx, cropBounds);

      if (imagesContainer != null)
      {
        foreach (var item in imagesContainer)
        {
          using (var memoryStream = item.Value)
          {
            RenderFromStream(item.Key, memoryStream, true);
          }
        }

        InvokeRefreshBottomImage();

        var currentState = GetCurrentPlayerState();
        InvokePlayerControlsStateChanged(currentState);
      }
    }

    /// <summary>
    /// Records-processed notices from the source are forwarded to the subclass's
    /// OnRecordsProcessed; a null source is stored without a subscription.
    /// </summary>
    public void SetInspectionDataSource(IInspectionDataSource source)
    {
      InspectionDataSource = source;
      if (InspectionDataSource != null)
      {
        InspectionDataSource.RecordsProcessed += (o, e) => OnRecordsProcessed();
      }
    }

    public virtual void Dispose()
    {
      PlaybackTimer.Dispose();
    }

    /// <summary>
    /// A null or empty number returns the same dictionary instance. Asterisks are stripped and the
    /// rest matched as a substring, so "AB*12" matches any plate containing "AB12". A plate ending
    /// in ".map" names a file of numbers; the entry is kept if any of them matches, and a missing
    /// map gives no match.
    /// </summary>
    protected virtual Dictionary<DateTime, InspectionVehicleInfo> FilterByNumber(string number, Dictionary<DateTime, InspectionVehicleInfo> entries)
    {
      var filteredEntries = entries;
      if (!string.IsNullOrEmpty(number))
      {
        var toFind = number.Replace("*", "");
        filteredEntries = new Dictionary<DateTime, InspectionVehicleInfo>();

        foreach (var pair in entries)
        {
          var mainNumber = pair.Value.PlateNumber;
          if (mainNumber.EndsWith(".map"))
          {
            var map = RecordMapHelper.LoadNumbersMap(mainNumber) ?? new Dictionary<DateTime, string>();
            foreach (var entry in map)
            {
              if (entry.Value.Equals(toFind) || entry.Value.Contains(toFind))
              {
                // One matching number is enough to keep the entry.
                filteredEntries.Add(pair.Key, pair.Value);
                break;
              }
            }
          }
          else if (mainNumber.Equals(toFind) || mainNumber.Contains(toFind))
          {
            filteredEntries.Add(pair.Key, pair.Value);
          }
        }
      }

      return filteredEntries;
    }

    /// <summary>
    /// When false, the same instance is returned. Otherwise one temporary data source is cleared
    /// and reused for each entry, keeping only entries whose inspection data initializes it and
    /// that report detection results.
    /// </summary>
    protected virtual Dictionary<DateTime, InspectionVehicleInfo> FilterByDetectionsPresent(bool mustPresent, Dictionary<DateTime, InspectionVehicleInfo> entries)
    {
      var filteredEntries = entries;
      if (mustPresent)
      {
        filteredEntries = new Dictionary<DateTime, InspectionVehicleInfo>();
        IInspectionDataSource tmpDataSource = CreateTemporalDataSourceObject();
        foreach (var item in entries)
        {
          tmpDataSource.Clear();
          var inspectionData = DataProvider.GetInspectionData(Channel, item.Key, item.Value.PlateNumber);
          if (tmpDataSource.Initialize(inspectionData) &&
            tmpDataSource.HasDetectionResults())
          {
            filteredEntries.Add(item.Key, item.Value);
          }
        }
      }

      return filteredEntries;
    }

    /// <summary>
    /// Consecutive detections form a chain while each overlaps the chain's last one and comes less
    /// than one second after it; each chain becomes one rectangle. Example: A at 0 s, B overlapping
    /// A at 0.5 s, C not overlapping B gives groups [A, B] and [C]. Grouping follows list order, so
    /// only neighbours in the list can join.
    /// </summary>
    protected virtual List<Rectangle> CalculateDetectionRectangles(DetectionResults detection, Size areaSize, Size imageSize)
    {
      var rectangles = new List<Rectangle>();

      if (detection != null && detection.DetectedObjects.Count > 0)
      {
        var linked = new List<IDetectedObject>();
        for (var i = 0; i < detection.DetectedObjects.Count; i++)
        {
          var left = linked.Count > 0 ? linked[linked.Count - 1] : detection.DetectedObjects[i];
          var right = detection.DetectedObjects[i];
          if (left == right || (left.Bounds.IntersectsWith(right.Bounds) && (right.DT - left.DT).TotalSeconds < 1))
          {
            linked.Add(right);
          }
          else
          {
            // The object that breaks a chain starts the next group.
            var rect = GetLinkedRectangle(linked);
            rectangles.Add(rect);
            linked.Clear();
            linked.Add(right);
          }
        }

        if (linked.Count > 0)
        {
          var rect = GetLinkedRectangle(linked);
          rectangles.Add(rect);
          linked.Clear();
        }
      }

      return rectangles;

      // X and width come from record numbers scaled to area pixels; Y and height come from the
      // detections' X and width, so the capture's horizontal axis maps onto the area's vertical
      // one. Example: area 800 by 500, image 1600 by 1000 and ImageToRecordRatio 2 give 2*0.5=1
      // area pixel per record and a height divisor of 2, so a smallest Bounds.X of 200 gives Y
      // 100.
      Rectangle GetLinkedRectangle(List<IDetectedObject> linked)
      {
        var tmp = new Rectangle();

        var recordMap = detection.DetectionIntervalMap;
        var ratio = InspectionDataSource.ImageToRecordRatio;
        var sourceIntoVideoRatio = (float)areaSize.Width / imageSize.Width;
        var oneRecordInVideo = ratio * sourceIntoVideoRatio;
        var captureIntoImageRatio = (float)imageSize.Height / areaSize.Height;

        var current = recordMap.GetRecordNumber(recordMap.Records.Find(r => r.RecordTime == linked[0].DT.Ticks));
        tmp.X = (int)(current * oneRecordInVideo);

        var lastId = recordMap.GetRecordNumber(recordMap.Records.Find(r => r.RecordTime == linked[linked.Count - 1].DT.Ticks)) - current;
        tmp.Width = (int)(lastId * oneRecordInVideo);

        tmp.Y = (int)(linked.OrderBy(ca => ca.Bounds.X).First().Bounds.X / captureIntoImageRatio);
        tmp.Height = (int)(linked.OrderBy(cb => cb.Bounds.Width).Last().Bounds.Width / captureIntoImageRatio);

        return tmp;
      }
    }
  }
}
