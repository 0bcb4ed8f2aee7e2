// Stand-in for Windows Media Player's COM interop (Interop.WMPLib), which does not exist off
// Windows. It keeps the URL and the play state the caller sets; it produces no sound.
namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsStopped,
        wmppsPlaying
    }

    public class WindowsMediaPlayer
    {
        public string URL { get; set; } = string.Empty;

        public WMPPlayState playState { get; internal set; } = WMPPlayState.wmppsStopped;

        public IWMPControls controls { get; }

        public WindowsMediaPlayer()
        {
            controls = new IWMPControls(this);
        }
    }

    public class IWMPControls
    {
        private readonly WindowsMediaPlayer _player;

        internal IWMPControls(WindowsMediaPlayer player)
        {
            _player = player;
        }

        public void play()
        {
            if (!string.IsNullOrEmpty(_player.URL))
                _player.playState = WMPPlayState.wmppsPlaying;
        }

        public void stop()
        {
            _player.playState = WMPPlayState.wmppsStopped;
        }
    }
}
