/*
 * Wraps a Windows Forms timer that calls the given handler on each tick while playback runs, and
 * holds the playback index and direction for that handler to read. The timer never moves the index
 * itself: it changes only through the Select and SetNewPlaybackIndx methods, so the tick handler
 * has to step it.
 */
using System;
using System.Windows.Forms;

namespace DorvaFen.Core.Classes.Inspection.Rendering
{
  public class VideoPlaybackTimer : IDisposable
  {
    private const int DEFAULT_INTERVAL_VALUE = 40;
    private readonly Timer _timer;
    public int CurrentPlaybackIndx { get; private set; }
    public bool PlaybackStarted { get; private set; }
    public bool ReversePlayback { get; private set; }

    public VideoPlaybackTimer(EventHandler onTickEventHandler, int interval = DEFAULT_INTERVAL_VALUE)
    {
      _timer = new Timer { Interval = interval, Enabled = false };
      _timer.Tick += onTickEventHandler;
    }

    public void StartPlayback()
    {
      PlaybackStarted = true;
      ReversePlayback = false;
      _timer.Enabled = true;
    }

    public void StartReversePlayback()
    {
      PlaybackStarted = true;
      ReversePlayback = true;
      _timer.Enabled = true;
    }

    public void StopPlayback()
    {
      PlaybackStarted = false;
      _timer.Enabled = false;
    }

    /// <summary>
    /// No bounds are applied, so the index can go below zero or past the last record.
    /// </summary>
    public void SelectNextFrame()
    {
      CurrentPlaybackIndx++;
    }

    public void SelectPreviousFrame()
    {
      CurrentPlaybackIndx--;
    }

    public void SetNewPlaybackIndx(int indx)
    {
      CurrentPlaybackIndx = indx;
    }

    /// <summary>
    /// Besides disposing the timer, resets index and flags so readers see a stopped state.
    /// </summary>
    public void Dispose()
    {
      _timer?.Dispose();
      CurrentPlaybackIndx = 0;
      PlaybackStarted = false;
      ReversePlayback = false;
    }
  }
}
