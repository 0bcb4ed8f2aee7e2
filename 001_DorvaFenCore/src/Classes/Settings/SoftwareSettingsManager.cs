/*
 * Holds the process-wide SoftwareSettings and the active layout type, and builds or repairs window
 * layouts for each system channel. The section properties all take the same lock and return null
 * or drop the assignment while no settings object is loaded. At startup ProcessLayoutSettings
 * stores the layout type from the arguments, then either checks an existing arrangement (camera
 * window count and on-screen positions) or fills a new one with default windows. Afterwards
 * UpdateFormLayoutSettings and GetFormSettings read and write single window entries in the current
 * layout. Default geometry is computed per screen: with multiscreen mode on, system i uses the
 * i-th screen, primary first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorvaFen.Core.Classes.Consts;
using DorvaFen.Core.Classes.Events.GUI;
using DorvaFen.Core.Classes.Scenario;
using DorvaFen.Core.Forms;

namespace DorvaFen.Core.Classes.Settings
{
    public static class SoftwareSettingsManager
    {
        private static readonly object lockObj = new object();

        /// <summary>
        /// Set by ProcessLayoutSettings; selects which Layouts entry the Layout property reads and
        /// writes, and is the default layout type for CreateDefaultLayout.
        /// </summary>
        private static AppLayoutType _currentLayoutType = AppLayoutType.Classic;

        /// <summary>
        /// Default sizes for the placement code: the left column is 400 wide, the basic view 275
        /// high and the bottom image strip 500 high.
        /// </summary>
        private const int BASIC_VIEW_WIDTH = 400;

        private const int BASIC_VIEW_HEIGHT = 275;

        private const int BOTTOM_IMAGE_VIEW_HEIGHT = 500;

        /// <summary>
        /// Null until assigned, which every section property below checks before use.
        /// </summary>
        private static SoftwareSettings _settings;

        public static SoftwareSettings Settings
        {
            get
            {
                lock (lockObj)
                {
                    return _settings;
                }
            }
            set
            {
                lock (lockObj)
                {
                    _settings = value;
                }
            }
        }

        /// <summary>
        /// The getter returns null when there are no settings, no Layouts dictionary or no entry
        /// for the current layout type, so callers must check. The setter replaces the entry for
        /// the current layout type, or adds one if none exists.
        /// </summary>
        public static WindowLayoutSettings Layout
        {
            get
            {
                lock (lockObj)
                {
                    if (_settings?.Layouts != null && _settings.Layouts.ContainsKey(_currentLayoutType))
                        return _settings.Layouts[_currentLayoutType];

                    return null;
                }
            }
            set
            {
                lock (lockObj)
                {
                    if (_settings?.Layouts == null)
                        return;

                    if (_settings.Layouts.ContainsKey(_currentLayoutType))
                    {
                        _settings.Layouts.Remove(_currentLayoutType);
                        _settings.Layouts[_currentLayoutType] = value;
                    }
                    else
                        _settings.Layouts.Add(_currentLayoutType, value);
                }
            }
        }

        /// <summary>
        /// Record and the section properties after it all go through to the current
        /// SoftwareSettings under the shared lock; a get returns null and a set is ignored while no
        /// settings object is loaded.
        /// </summary>
        public static RecordSettings Record
        {
            get
            {
                lock (lockObj)
                {
                    return _settings?.Record;
                }
            }
            set
            {
                lock (lockObj)
                {
                    if (_settings != null)
                        _settings.Record = value;
                }
            }
        }

        public static ServerSettings Server
        {
            get
            {
                lock (lockObj)
                {
                    return _settings?.Server;
                }
            }
            set
            {
                lock (lockObj)
                {
                    if (_settings != null)
                        _settings.Server = value;
                }
            }
        }

        public static ProtocolSettings Protocol
        {
            get
            {
                lock (lockObj)
                {
                    return _settings?.Protocol;
                }
            }
            set
            {
                lock (lockObj)
                {
                    if (_settings == null)
                        return;

                    _settings.Protocol = value;
                }
            }
        }
        public static ImageCompareSettings ImgCompare
        {
            get
            {
                lock (lockObj)
                {
                    return _settings?.ImgCompare;
                }
            }
            set
            {
                lock (lockObj)
                {
                    if (_settings == null)
                        return;

                    _settings.ImgCompare = value;
                }
            }
        }

        public static VehicleNumberControlSettings VehicleNumberControl
        {
            get
            {
                lock (lockObj)
                {
                    return _settings?.VehicleNumberControl;
                }
            }
            set
            {
                lock (lockObj)
                {
                    if (_settings == null)
                        return;

                    _settings.VehicleNumberControl = value;
                }
            }
        }

        /// <summary>
        /// Copies a form's current location, size, screen anchor and visibility into its entry in
        /// the active layout, creating the entry through layout.Get when it is missing. Nothing is
        /// stored when the current layout type has no layout or the layout is fixed. Reading
        /// Settings and Layout inside the lock works because C# monitor locks are re-entrant on the
        /// same thread.
        /// </summary>
        public static void UpdateFormLayoutSettings(int systemId, string windowId, AnchoredForm form)
        {
            lock (lockObj)
            {
                if (Settings == null)
                    throw new NullReferenceException("Trying to save form settings without SoftwareSettings!");

                var layout = Layout;

                if (layout == null || layout.IsFixed)
                    return;

                var frmSettings = layout.Get(systemId, windowId);

                frmSettings.X = form.Location.X;
                frmSettings.Y = form.Location.Y;
                frmSettings.Width = form.Size.Width;
                frmSettings.Height = form.Size.Height;
                frmSettings.SnapEdge = form.ScreenAnchor;
                frmSettings.ShouldShown = form.ShouldShown;
            }
        }

        /// <summary>
        /// Returns the live stored entry for a system and window, adding a default 200 by 300 entry
        /// to the active layout when none exists yet. A layout for the current type must already
        /// exist, which ProcessLayoutSettings ensures; otherwise Layout returns null and the Get
        /// call throws.
        /// </summary>
        public static FormSettings GetFormSettings(int systemId, string windowId)
        {
            lock (lockObj)
            {
                if (Settings == null)
                    throw new NullReferenceException(
                        $"Trying to get form settings without SoftwareSettings! SystemId:{systemId} WindowsId:{windowId}");


                var settings = Layout.Get(systemId, windowId);

                return settings;
            }
        }

        /// <summary>
        /// Must run before the Layout property is used, because it sets the layout type that Layout
        /// keys on. A stored layout with at least one system entry is kept and only repaired;
        /// otherwise default windows are generated, and the new layout is added to settingsDict
        /// only after it has been filled.
        /// </summary>
        public static void ProcessLayoutSettings(IDictionary<AppLayoutType, WindowLayoutSettings> settingsDict, IReadOnlyList<SystemConfiguration> configs, AppInitializeArgs args)
        {
            _currentLayoutType = args.LayoutType;

            var currentSettings = settingsDict.TryGetValue(_currentLayoutType, out var settings) ? settings : new WindowLayoutSettings();

            //Если список окон уже заполнен, то просто проверяем правильность позиции и количество камер
            if (currentSettings.Windows.Count > 0)
            {
                // Screens are ordered primary first because false sorts before true. System i
                // takes screen i; systems past the screen count, and all systems when multiscreen
                // mode is off, use the primary screen's working area.
                var soleScreens = Screen.AllScreens.OrderBy(scr => !scr.Primary).ToArray();
                for (int i = 0; i < configs.Count; i++)
                {
                    int channel = configs[i].Channel;
                    var scr = soleScreens.ElementAtOrDefault(i);
                    var workingArea = (args.IsMultiscreenMode && scr != null ? scr : Screen.PrimaryScreen).WorkingArea;

                    // Runs before the position check, so camera entries regenerated here also pass
                    // through that check.
                    CheckIfVideoFormNumberCorrect(channel, currentSettings, configs[i].Hardware, workingArea);

                    CheckIfWindowPositionCorrect(channel, currentSettings);
                }

                return;
            }

            //Иначе заполняем окна в зависимости от количества камер
            SetDefaultLayoutValuesToSettings(currentSettings, configs, _currentLayoutType, args.IsMultiscreenMode,
                args.IsSystemRemote, args.IsCentralizedDBHost);

            if (!settingsDict.ContainsKey(_currentLayoutType))
                settingsDict.Add(_currentLayoutType, currentSettings);
        }

        /// <summary>
        /// Builds a new default layout without touching the stored settings; layoutType falls back
        /// to the current layout type, which is Classic until ProcessLayoutSettings changes it.
        /// </summary>
        public static WindowLayoutSettings CreateDefaultLayout(IReadOnlyList<SystemConfiguration> configs, bool isMultiScreenMode, bool isRemote = false, bool isCentralDbHost = false, AppLayoutType? layoutType = null)
        {
            var settings = new WindowLayoutSettings();
            var layout = layoutType ?? _currentLayoutType;

            SetDefaultLayoutValuesToSettings(settings, configs, layout, isMultiScreenMode, isRemote, isCentralDbHost);

            return settings;
        }

        /// <summary>
        /// For a central database host, first adds one CentralDbView window under system id 0 on
        /// the primary screen. Then, for each system, it places the history panel, device list,
        /// bottom image and one video window per camera. Example, Classic layout on a 1920 by 1040
        /// working area at 0,0: the device list sits at X 0, Y 275 with height 765, the history
        /// panel at X 1520, and the bottom image at X 400, Y 540, width 1120, height 500.
        /// </summary>
        private static void SetDefaultLayoutValuesToSettings(WindowLayoutSettings settings, IReadOnlyList<SystemConfiguration> configs, AppLayoutType layoutType, bool isMultiScreenMode, bool isRemote, bool isCentralDbHost)
        {
            if (isCentralDbHost)
                SetWindowDefaultPosition(0, settings, "CentralDbView", layoutType, Screen.PrimaryScreen.WorkingArea);

            var soleScreens = Screen.AllScreens.OrderBy(s => !s.Primary).ToArray();
            for (int i = 0; i < configs.Count; i++)
            {
                int channel = configs[i].Channel;
                var scr = soleScreens.ElementAtOrDefault(i);
                var workingArea = (isMultiScreenMode && scr != null ? scr : Screen.PrimaryScreen).WorkingArea;

                SetWindowDefaultPosition(channel, settings, "HistoryPanel", layoutType, workingArea);
                SetWindowDefaultPosition(channel, settings, "DeviceList", layoutType, workingArea, isRemote);
                SetWindowDefaultPosition(channel, settings, "BottomImage", layoutType, workingArea);

                var camerasArray = configs[i].Hardware.Where(x => x.Type == ObjectType.Camera).ToArray();
                SetDefaultCamerasPosition(channel, settings, camerasArray, workingArea);
            }
        }
        /// <summary>
        /// When the number of stored Video_ windows differs from the number of camera descriptors,
        /// removes all of the system's video windows and lays them out again from the defaults. A
        /// system with no cameras keeps its existing video windows. Example: two stored video
        /// windows and three cameras produce a new grid with three cells filled.
        /// </summary>
        private static void CheckIfVideoFormNumberCorrect(int systemId, WindowLayoutSettings settings, IEnumerable<HardwareDescriptor> hardware, Rectangle workingArea)
        {
            var videoForms = settings.GetFormSettings(systemId).Where(s => s.Id.StartsWith("Video_")).ToArray();
            var camerasArray = hardware.Where(x => x.Type == ObjectType.Camera).ToArray();

            // if count of cameras is changed
            if (camerasArray.Length != 0 && videoForms.Length != camerasArray.Length)
            {
                settings.RemoveVideo(systemId);

                SetDefaultCamerasPosition(systemId, settings, camerasArray,workingArea);
            }
        }

        /// <summary>
        /// Moves any window whose top-left corner lies outside the virtual desktop to the primary
        /// working area's corner at 400 by 275. It then shifts each corner that lies in a screen's
        /// working area by that screen's bounds minus its working area; with a 48-wide taskbar on
        /// the left, Bounds.X is 0 and WorkingArea.X is 48, so X moves by -48. The copied list only
        /// fixes the iteration set; its entries are the layout's own objects, so the edits are
        /// stored.
        /// </summary>
        private static void CheckIfWindowPositionCorrect(int systemId, WindowLayoutSettings settings)
        {
            var formSettings = new List<FormSettings>(settings.GetFormSettings(systemId));
            foreach (var item in formSettings)
            {
                if (item.X < SystemInformation.VirtualScreen.Left ||
                    item.X > SystemInformation.VirtualScreen.Right ||
                    item.Y < SystemInformation.VirtualScreen.Top ||
                    item.Y > SystemInformation.VirtualScreen.Bottom)
                {
                    SetWindowDefaultPosition(item);
                }
                foreach (var screen in Screen.AllScreens)
                {
                    if (screen.WorkingArea.Contains(item.X, item.Y))
                    {
                        int newX = screen.Bounds.Location.X - screen.WorkingArea.X;
                        item.X += newX;
                        int newY = screen.Bounds.Location.Y - screen.WorkingArea.Y;
                        item.Y += newY;
                    }
                }
            }
        }

        /// <summary>
        /// Packs camera windows two per row into the area between the 400-wide left column and an
        /// 800-wide right margin, above the 500-high bottom strip. Each cell is half the area's
        /// width and height, and row % 2 places a fifth camera back on the first cell. Example: a
        /// 1920 by 1040 area at 0,0 gives 560 by 270 cells, with the second camera at X 960, Y 0
        /// and the third at X 400, Y 270.
        /// </summary>
        private static void SetDefaultCamerasPosition(int systemId, WindowLayoutSettings settings, IReadOnlyList<HardwareDescriptor> cameraArray, Rectangle workingArea)
        {
            var parentBounds = new Rectangle(0, 0, workingArea.Width, workingArea.Height);

            var videoBounds = new Rectangle()
            {
                X = parentBounds.X + BASIC_VIEW_WIDTH,
                Y = parentBounds.Y,
                Height = parentBounds.Height - BOTTOM_IMAGE_VIEW_HEIGHT - parentBounds.Y,
                Width = parentBounds.Width - 800 - parentBounds.X
            };

            var width = videoBounds.Width / 2;
            var height = videoBounds.Height / 2;

            int row = -1;
            for (int i = 0; i < cameraArray.Count; i++)
            {
                if (i % 2 == 0) // Row-major packing
                    row++;

                // The Video_ prefix is what CheckIfVideoFormNumberCorrect and RemoveVideo match
                // on, and Add replaces any existing entry with the same id.
                var id = "Video_" + cameraArray[i].Id;

                var settingss = new FormSettings()
                {
                    Id = id,
                    Height = height,
                    Width = width,
                    X = videoBounds.X + (i % 2 * width) + workingArea.X,
                    Y = videoBounds.Y + (row % 2 * height) + workingArea.Y,
                };

                settings.Add(systemId, id, settingss);
            }
        }

        /// <summary>
        /// Fills the entry for windowId, creating it if needed, with geometry relative to 0,0, then
        /// adds the working area's origin to move it onto the chosen screen. An unknown windowId
        /// throws ArgumentOutOfRangeException after Get has already added an entry for it.
        /// </summary>
        private static void SetWindowDefaultPosition(int systemId, WindowLayoutSettings settings, string windowId, AppLayoutType layoutType, Rectangle workingArea, bool isRemote = false)
        {
            var setting = settings.Get(systemId, windowId);
            var parentBounds = new Rectangle(0, 0, workingArea.Width, workingArea.Height);

            switch (windowId)
            {
                case "BasicView":
                    setting.X = parentBounds.X;
                    setting.Y = parentBounds.Y;
                    setting.Width = BASIC_VIEW_WIDTH;
                    setting.Height = BASIC_VIEW_HEIGHT;
                    setting.SnapEdge = SnapLocation.None;
                    break;
                case "DeviceList":
                    switch (layoutType)
                    {
                        case AppLayoutType.Classic:
                            // Classic starts the list under the basic view's height, 150 lower
                            // when remote, and stretches it to the bottom; layout types other than
                            // Classic and Fullscreen leave Y and Height as they were.
                            setting.Y = parentBounds.Y + BASIC_VIEW_HEIGHT + (isRemote ? 150 : 0);
                            setting.Height = parentBounds.Height - setting.Y;
                            break;
                        case AppLayoutType.Fullscreen:
                            setting.Y = parentBounds.Y;
                            setting.Height = parentBounds.Height;
                            break;
                    }

                    setting.X = parentBounds.X;
                    setting.Width = BASIC_VIEW_WIDTH;
                    setting.SnapEdge = SnapLocation.None;

                    break;
                case "HistoryPanel":
                    setting.X = parentBounds.Width - (parentBounds.X + BASIC_VIEW_WIDTH);
                    setting.Y = parentBounds.Y;
                    setting.Width = BASIC_VIEW_WIDTH;
                    setting.Height = parentBounds.Height;
                    setting.SnapEdge = SnapLocation.None;
                    break;
                case "CentralDbView":
                    // A right-aligned, full-height column 800 wide; on a 1920-wide area X is 1120.
                    setting.X = parentBounds.Width - (parentBounds.X + 800);
                    setting.Y = parentBounds.Y;
                    setting.Width = 800;
                    setting.Height = parentBounds.Height;
                    setting.SnapEdge = SnapLocation.None;
                    break;
                case "BottomImage":
                    setting.X = parentBounds.X + BASIC_VIEW_WIDTH;
                    setting.Y = parentBounds.Height - BOTTOM_IMAGE_VIEW_HEIGHT;
                    setting.Width = parentBounds.Width - 800 - parentBounds.X;
                    setting.Height = BOTTOM_IMAGE_VIEW_HEIGHT;
                    setting.SnapEdge = SnapLocation.None;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(windowId), windowId);
            }

            // Moves the relative position onto the screen; for example, a second monitor whose
            // working area starts at X 1920 adds 1920.
            setting.X += workingArea.X;
            setting.Y += workingArea.Y;
        }

        /// <summary>
        /// Used for windows found off the virtual desktop: top-left of the primary working area at
        /// the basic view size, unsnapped.
        /// </summary>
        private static void SetWindowDefaultPosition(FormSettings formSettings)
        {
            var workingArea = Screen.PrimaryScreen.WorkingArea;

            formSettings.X = workingArea.X;
            formSettings.Y = workingArea.Y;
            formSettings.Width = BASIC_VIEW_WIDTH;
            formSettings.Height = BASIC_VIEW_HEIGHT;
            formSettings.SnapEdge = SnapLocation.None;
        }
    }
}
