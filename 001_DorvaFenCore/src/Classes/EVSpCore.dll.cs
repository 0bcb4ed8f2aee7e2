namespace DorvaFen.Core.Classes
{
    
    
    namespace Hasp
    {
        
        
        /// <summary>
        /// Import methods from TorbetorHASPWrapper
        /// </summary>
        public static class Library
        {
            
            /// <summary>
            /// Cdecl has to match the export of the native wrapper. With a mismatch the stack is
            /// left unbalanced after the call.
            /// </summary>
            [System.Runtime.InteropServices.DllImportAttribute("TorbetorHASPWrapper.dll", EntryPoint="isInfrastructureReady", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
            private static extern bool isInfrastructureReady();
            /// <summary>
            /// Вызывает функцию isInfrastructureReady из интерфейса TorbetorHASPWrapper
            /// </summary>
            /// <returns></returns>
            public static bool IsInfrastructureReady()
            {
                return isInfrastructureReady();
            }
            
            /// <summary>
            /// The native side keeps the callback, so the caller must keep the delegate it passes
            /// here referenced for as long as it stays registered. Otherwise the garbage collector
            /// may free it while native code still calls it.
            /// </summary>
            [System.Runtime.InteropServices.DllImportAttribute("TorbetorHASPWrapper.dll", EntryPoint="registerCallback", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
            private static extern void registerCallback(HaspStateChanged cb, System.IntPtr userPtr);
            /// <summary>
            /// Вызывает функцию registerCallback из интерфейса TorbetorHASPWrapper
            /// </summary>
            /// <param name="cb"></param>
            /// <param name="userPtr"></param>
            public static void RegisterCallback(HaspStateChanged cb, System.IntPtr userPtr = default(System.IntPtr))
            {
                registerCallback(cb, userPtr);
            }
            
            [System.Runtime.InteropServices.DllImportAttribute("TorbetorHASPWrapper.dll", EntryPoint="getLastError", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
            private static extern int getLastError();
            /// <summary>
            /// Вызывает функцию getLastError из интерфейса TorbetorHASPWrapper
            /// </summary>
            /// <returns></returns>
            public static int GetLastError()
            {
                return getLastError();
            }
        }
    }
}
namespace DorvaFen.Core.Classes.Hardware
{
    
    
    /// <summary>
    /// Свойства камеры
    /// </summary>
    public class CameraCapabilities : DorvaFen.Core.Classes.Serialization.IBinarySerializable
    {
        
        /// <summary>
        /// Номер канала
        /// </summary>
        [DorvaFen.Core.Classes.Serialization.SerializableValue(0)]
        public int Channel { get; set; }
        
        /// <summary>
        /// ID устройства
        /// </summary>
        [DorvaFen.Core.Classes.Serialization.SerializableValue(1)]
        public int Id { get; set; }
        
        /// <summary>
        /// Флаг RTSP потока
        /// </summary>
        [DorvaFen.Core.Classes.Serialization.SerializableValue(2)]
        public bool SupportsRTSP { get; set; }
        
        /// <summary>
        /// RTSP адрес потока
        /// </summary>
        [DorvaFen.Core.Classes.Serialization.SerializableValue(3)]
        public string RTSPUrl { get; set; }
    }
    
    /// <summary>
    /// Содержит состояние датчика
    /// </summary>
    public class SensorState
    {
        
        /// <summary>
        /// Номер канала
        /// </summary>
        public int Channel { get; set; }
        
        /// <summary>
        /// Номер зоны
        /// </summary>
        public int ZoneNumber { get; set; }
        
        /// <summary>
        /// Признак входа в зону
        /// </summary>
        public bool Signaled { get; set; }

        // Velocity input:
        public ulong Velocity { get; set; }

        // Velocity sign flag
        public bool VelocityGreaterThan { get; set; }

        // Velocity interval input:
        public ulong MinVelocity { get; set; }
        public ulong MaxVelocity { get; set; }

        // Velocity interval sign flag
        public bool VelocityInRange { get; set; }

        // Направление
        public DorvaFen.Core.Classes.Scenario.CondParamValue Direction { get; set; }
        
        /// <summary>
        /// Every field starts at zero, false or None, so a sensor state built without a scenario
        /// means channel 0, zone 0, not signaled, with no velocity or direction condition.
        /// </summary>
        public SensorState()
        {
            this.Channel = 0;
            this.ZoneNumber = 0;
            this.Signaled = false;

            this.Velocity = 0;
            this.VelocityGreaterThan = false;
            
            this.MinVelocity = 0;
            this.MaxVelocity = 0;
            this.VelocityInRange = false;

            this.Direction = DorvaFen.Core.Classes.Scenario.CondParamValue.None;
        }
        /// <summary>
        /// Channel is never set from the scenario state and stays 0 unless the caller assigns it
        /// afterwards.
        /// </summary>
        public SensorState(DorvaFen.Core.Classes.Scenario.IScenarioObjectState state) : this()
        {

            // Each simple state fills only its own fields, so any parameter that is absent keeps
            // the default set by the parameterless constructor, which runs first through this().
            // An empty SimpleStates list therefore yields the all-default state, and a later entry
            // for the same parameter overwrites an earlier one.
            foreach (var obj in state.SimpleStates)
            {
                switch (obj.Param)
                {
                    case DorvaFen.Core.Classes.Scenario.CondParam.Zone:

                        // Zone values from the scenario are mapped onto a 1-based zone number by
                        // subtracting 8 and adding 1, so the enum value 8 becomes zone 1 and 9
                        // becomes zone 2. Reordering the zone members of CondParamValue shifts
                        // every zone number produced here.
                        ZoneNumber = ((int)obj.ParamValue.Value) - 8 + 1;
                        break;
                    case DorvaFen.Core.Classes.Scenario.CondParam.Velocity:

                        // Velocity parameter types other than Value and Bounds are ignored, and
                        // the velocity fields keep their defaults.
                        switch (obj.ParamType)
                        {
                            case DorvaFen.Core.Classes.Scenario.CondParamType.Value:
                                {
                                    // The "as" cast gives null when the object is not a
                                    // ValueSimpleState, and the next line then dereferences it, so
                                    // ParamType Value must always come paired with that concrete
                                    // type.
                                    var velo = obj as DorvaFen.Core.Classes.Scenario.ValueSimpleState;

                                    // VelocityGreaterThan is true only for MoreThan; every other
                                    // comparison value leaves it false, while Velocity still takes
                                    // the number.
                                    VelocityGreaterThan = velo.ParamValue.Value == DorvaFen.Core.Classes.Scenario.CondParamValue.MoreThan;
                                    // The numeric value is cast straight to ulong with no range
                                    // check, so the threshold is expected to be zero or positive.
                                    Velocity = (ulong)velo.Value;
                                }
                                break;
                            case DorvaFen.Core.Classes.Scenario.CondParamType.Bounds:
                                {
                                    // ParamType Bounds must come with a BoundsSimpleState, because
                                    // a null from this cast is dereferenced on the following line.
                                    var velo = obj as DorvaFen.Core.Classes.Scenario.BoundsSimpleState;

                                    // VelocityInRange is true only for InRange. For any other
                                    // value the bounds are still stored, and the flag stays false.
                                    VelocityInRange = velo.ParamValue.Value == DorvaFen.Core.Classes.Scenario.CondParamValue.InRange;
                                    // Left and Right are stored unchecked as the minimum and
                                    // maximum, with no ordering check and no range check before
                                    // the cast to ulong.
                                    MinVelocity = (ulong)velo.Left;
                                    MaxVelocity = (ulong)velo.Right;
                                }
                                break;
                        }
                        
                        break;
                    case DorvaFen.Core.Classes.Scenario.CondParam.State:
                    case DorvaFen.Core.Classes.Scenario.CondParam.Movement:
                        // State and Movement share one branch. Only Active or Detected set
                        // Signaled, and no branch clears it, so once any entry signals, later
                        // entries cannot undo that.
                        switch (obj.ParamValue) 
                        {
                            case DorvaFen.Core.Classes.Scenario.CondParamValue.Active:
                            case DorvaFen.Core.Classes.Scenario.CondParamValue.Detected:
                                Signaled = true;
                                break;
                        }
                        break;
                    case DorvaFen.Core.Classes.Scenario.CondParam.Direction:
                        
                        // Reading .Value on the nullable ParamValue throws when it is null, so
                        // every Direction entry must carry a value.
                        Direction = obj.ParamValue.Value;
                        break;
                }
            }
        }
    }
}
namespace DorvaFen.Core.Classes.Events.Services
{
    using System.Collections.Generic;
    using System;
    using DorvaFen.Core.Classes.Inspection;
    using DorvaFen.Core.Classes.Video;
    
    
    public class DetectionEventArgs : EventArgs
    {
        
        public DetectionResults DetectionResults { get; set; }
    }

    public class FrameEventArgs : EventArgs
    {
        public DateTime DT;
        public uint Index;
    }

    public class ImageConstructorEventArgs : EventArgs
    {
        public FrameDescription Image;
    }
    
    public class RecognitionEventArgs : EventArgs
    {
        public string Number;
        public System.Drawing.Image NumberImage;
        public System.DateTime DT;
    }

    public class S2SMessageEventArgs : EventArgs
    {
        public DetectionEventArgs DetectionInfo { get; set; }
    }

    public class ServiceProgressEventArgs : EventArgs
    {
        public FrameEventArgs FrameEvent;
        public ImageConstructorEventArgs ImageConstructorEvent;
        public RecognitionEventArgs RecognitionEvent;
        public DetectionEventArgs DetectionEvent;
    }
}
namespace DorvaFen.Core.Classes.Events.Inspection
{
    using System.Collections.Generic;
    using System;
    using DorvaFen.Core.Classes.Inspection;
    using System.Collections.ObjectModel;
    using DorvaFen.Core.Classes.Images;
    using DorvaFen.Core.Classes.Scenario;

    public class InspectionAbortEventArgs : EventArgs
    {
        public bool IsManual;
        /// <summary>
        /// Ending asynchronously is the default, and a handler has to set this to false to ask for
        /// synchronous processing.
        /// </summary>
        public bool ProcessEndAsync = true;
    }
    
    public class InspectionMilestoneEventArgs : EventArgs
    {
        public DateTime MilestoneDT;
        public bool IgnoreMilestone;
    }

    public class InspectionStateEventArgs : EventArgs
    {
        public bool Paused { get; set; }
    }
    
    public class InspectionCameraBeforeFrameSaveEventArgs : EventArgs
    {
        public bool Cancel;
    }
    
    public class InspectionFinishedEventArgs : EventArgs
    {
        private readonly object _recordsLock;
        private readonly Dictionary<int, string> _records;

        public InspectionFinishedEventArgs()
        {
            _recordsLock = new object();
            _records = new Dictionary<int, string>();
            // BottomImageCrop always starts as an empty CropResults rather than null, so consumers
            // can read it without a null check.
            BottomImageCrop = new CropResults();
        }

        public void AddToRecords(int id, string rec)
        {
            // Additions are serialized so that several producers can record results at the same
            // time. Add throws on a duplicate id, so each id may be added only once.
            lock (_recordsLock)
            {
                _records.Add(id, rec);
            }
        }
        
        /// <summary>
        /// Each call wraps the live dictionary without copying or locking it, so a reader
        /// enumerating the view while AddToRecords runs may see the collection change underneath
        /// it.
        /// </summary>
        public IReadOnlyDictionary<int, string> Records
        {
            get { return new ReadOnlyDictionary<int, string>(_records); }
        }

        public bool IsRecordsEmpty
        {
            // This reads the count outside the lock. The null check never succeeds, because the
            // dictionary is created in the constructor and the field is readonly.
            get { return _records == null || _records.Count == 0; }
        }

        public string DTStr;
        public string PlateNumber;
        public string PlateNumberImageFile;
        public string VehicleImageFile;
        public string BottomImageFile;
        public string BottomImageLeftFile;
        public string BottomImageRightFile;
        public CropResults BottomImageCrop;
        public Scenario Scenario;
        public bool IsInspectorClosing;
        public VehicleDirection Direction;
        public string Guid;

        /// <summary>
        /// Возвращает Dictionary, состоящий из записи с датой окончания инспекции и параметров: номер автомобиля
        /// </summary>
        public Dictionary<DateTime, InspectionVehicleInfo> GetInspectionVehicleInfos
        {
            get
            {
                // DTStr must hold exactly 14 digits in yyyyMMddHHmmss form, for example
                // "20240131235959" for 31 Jan 2024, 23:59:59. A null or differently formatted
                // string makes ParseExact throw, and a null provider means the current culture.
                // The result always holds exactly one entry, keyed by that time.
                return new Dictionary<DateTime, InspectionVehicleInfo>
                    {{
                         DateTime.ParseExact(DTStr, "yyyyMMddHHmmss", null),
                         new InspectionVehicleInfo
                         {
                             PlateNumber = PlateNumber
                         }
                    }};
            }
        }
        
    }

    public class InspectionStartedEventArgs : EventArgs
    {
    }

    public class InspectionStartEventArgs : EventArgs
    {
        public bool IsManual;
        public bool IsCanceled;
    }
}
namespace DorvaFen.Core.Classes.Events.GUI
{
    using System.Collections.Generic;
    using System;
    using DorvaFen.Core.Classes.Settings;
    using DorvaFen.Core.Classes.Inspection;
    using DorvaFen.Core.Classes.Consts;
    using DorvaFen.Core.Classes.Database;
    using DorvaFen.Core.Classes.Auth;
    
    
    public class DeviceParametersUpdateRequestedEventArgs : EventArgs
    {
        public bool Canceled;
        public InspectionDevice Device;
        public HardwareDescriptor Descriptor;
    }

    public class AppInitializeArgs : EventArgs
    {
        public string StartUpPath;
        public string ExecutablePath;
        public uint InstanceMessage;

        public string Username;
        public Roles IdentityRole;
        public bool IsSystemRemote;
        public TargetVehicleType VehicleType;

        public string Identifier;

        public AppLayoutType LayoutType;
        public bool IsMultiscreenMode;

        public DbConfigurationSettings DbSettings;
        public bool UseCentralizedDB = false;
        public bool IsCentralizedDBHost = false;
    }

    public class EnableRecordSearchEventArgs
    {
        public DateTime FirstRecordDT;
        public DateTime LastRecordDT;
        public DateTime CurrentRecordDT;

        public List<string> Numbers;

        public EnableRecordSearchEventArgs()
        {
            // Every timestamp starts at the default DateTime (ticks 0), and Numbers starts as an
            // empty list rather than null.
            FirstRecordDT = new DateTime();
            LastRecordDT = new DateTime();
            CurrentRecordDT = new DateTime();
            Numbers = new List<string>();
        }

    }
    
    public class HistoryTableUpdateEventArgs : EventArgs
    {
        public Dictionary<DateTime, InspectionVehicleInfo> NewEntries;
        public int SelectedIndex;
        public bool IsHistoryInPriority;
    }

    public class InspectionDataEventArgs : EventArgs
    {
        public string Vendor;
        public string Model;
        public string Owner;
        public string Driver;

        public string PlateNumber;
        public string TrailerNumber;
        public System.Drawing.Image PlateNumberImage;
        public VehicleDirection Direction;

        public InspectionDataEventArgs()
        {
        }
        
        /// <summary>
        /// data and data.VehicleInfo must not be null, and numbers may be null or empty, in which
        /// case the stored plate number is kept.
        /// </summary>
        public InspectionDataEventArgs(InspectionData data, Dictionary<DateTime, string> numbers)
        {
            Vendor = data.VehicleInfo.Vendor;
            Model = data.VehicleInfo.Model;
            Owner = data.VehicleInfo.Owner;
            Driver = data.VehicleInfo.Driver;
            
            PlateNumber = data.VehicleInfo.PlateNumber;
            TrailerNumber = data.VehicleInfo.TrailerNumber;

            Direction = data.VehicleInfo.Direction;

            // Get first number from recognition results, if exist
            if (numbers != null && numbers.Count > 0)
            {
                // A recognised number replaces the plate number stored in the vehicle info, and
                // only the first entry the dictionary enumerates is used. Dictionary order is not
                // promised to be sorted by time, so with several entries this need not be the
                // earliest one.
                PlateNumber = System.Linq.Enumerable.First<KeyValuePair<DateTime, string>>(numbers).Value;
            }

            if (!string.IsNullOrEmpty(data.VehicleInfo.PlateNumberImage))
            {
                // Image.FromFile keeps the file locked while the image is alive and throws if the
                // file is missing or is not a valid image. The receiver owns the image and has to
                // dispose it.
                PlateNumberImage = System.Drawing.Image.FromFile(data.VehicleInfo.PlateNumberImage);
            }
        }
    }

    public class DeviceParametersUpdatedEventArgs : EventArgs
    {
        public HardwareDescriptor UpdatedDevice;
    }
    
    /// <summary>
    /// Содержит параметры, необходимые для запроса 
    /// обработчику события ExportRequest выполнить 
    /// выгрузку видеофайла 
    /// </summary>
    public class ExportRequestEventArgs : EventArgs
    {
        /// <summary>
        /// Строковый идентификатор сервера
        /// </summary>
        public string Server {
            get;
            set;
        }

        /// <summary>
        /// Номер канала записи сервера
        /// </summary>
        public int Channel {
            get;
            set;
        }

        /// <summary>
        /// Дата и время для выгрузки записи
        /// </summary>
        public System.DateTime DT {
            get;
            set;
        }

        /// <summary>
        /// Путь к выгружаемому файлу
        /// </summary>
        public string ExportPath {
            get;
            set;
        }

        /// <summary>
        /// Флаг отмены выгрузки записи
        /// </summary>
        public bool ExportCanceled {
            get;
            set;
        }

        /// <summary>
        /// Причина отмены выгрузки записи
        /// </summary>
        public string CancelReason {
            get;
            set;
        }
    }

    public class InspectionStateChangeRequestedEventArgs
    {
        public InspectionState RequestedState;
        public bool RequestFulfilled;
    }
    
    public class MilestoneSaveRequestEventArgs : EventArgs
    {
        public System.Drawing.Image Image;
    }

    public class ModelSettingsUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// Null on these nullable values means the setting did not change, so a handler should
        /// apply only the members that have a value.
        /// </summary>
        public bool? AutoStartValue;
        public bool? IsWindowsFixed;
        public int? SelectedChannel;
        public int[] ExistingChannels;
        public bool UseSwitchToActivePost;
        public bool UseSwitchToNewInspection;
    }
    
    /// <summary>
    /// Содержит данные о прогрессе выполнения операций
    /// </summary>
    public class ProgressArgs : EventArgs
    {

        /// <summary>
        /// Минимальное значение прогресса
        /// </summary>
        public int MinProgressValue;

        /// <summary>
        /// Максимальное значение прогресса
        /// </summary>
        public int MaxProgressValue;

        /// <summary>
        /// Текущее значение прогресса
        /// </summary>
        public int CurrentProgressValue;

        /// <summary>
        /// Текущее значение времени прогресса
        /// </summary>
        public System.DateTime CurrentProgressTime;
    }
    
    /// <summary>
    /// Содержит параметры, необходимые для поиска совпадений с записями в архиве
    /// Данные параметры передаются обработчику события FindRecord
    /// </summary>
    public class RecordSearchEventArgs
    {
        /// <summary>
        /// Дата и время отснятого кадра
        /// </summary>
        public System.DateTime RecordDT;

        /// <summary>
        /// Распознанный номер
        /// </summary>
        public string Number;

        /// <summary>
        /// Индекс распознанного номера
        /// </summary>
        public int NumberIdx;

        public RecordSearchEventArgs()
        {
            RecordDT = new DateTime();
            Number = "";
            // An index of -1 marks that no recognised number has been selected.
            NumberIdx = -1;
        }

    }
    
    public class ModelStateChangedEventArgs : EventArgs
    {
        public bool InspectionInProgress;
        public DisplayPriority DisplayPriority;
    }
    
    public class RenderGuiInitializeArgs : EventArgs
    {
        public AppInitializeArgs AppInitializeArgs;

        public ICollection<HardwareDescriptor> ExistingHardware;       
        public ICollection<InspectionDeviceInitializationResult> InitializationResults; 
    }
    
    public class ImageRedrawEventArgs : EventArgs
    {
        public bool IsNavigationInProgress;
        public bool IsPlaybackInProgress;
        public ProgressArgs Progress;
        
        public int CalculatedLine;
        public string OverlayText;
        public System.Collections.Generic.List<System.Drawing.Rectangle> OverlayRectangles;
        public System.Drawing.Size AreaSize;
        public System.Drawing.Size CurrentImageSize;
    }

    /// <summary>
    /// Реализует аргументы события NavigationEnd,
    /// выставляемого при завершении операции навигации по записи
    /// </summary>
    public class NavigationEndEventArgs : EventArgs
    {

        /// <summary>
        /// Флаг необходимости обновления отображаемого изображения 
        /// по окончании навигации
        /// </summary>
        public bool IsRefreshRequired;
    }

    /// <summary>
    /// Реализует аргументы события NavigationInProgress, 
    /// выставляемые в процессе навигации по данным
    /// инспекции
    /// </summary>
    public class NavigationInProgressEventArgs : EventArgs
    {

        /// <summary>
        /// Флаг отмены операции навигации
        /// </summary>
        public bool Canceled;

        /// <summary>
        /// Текущая линия, на которой находится указатель мыши в панели навигации
        /// </summary>
        public int CurrentLineOffset;

        /// <summary>
        /// Текущая линия, на котрой находится указатель мыши 
        /// на отображаемом изображении
        /// </summary>
        public int CurrentLine;

        /// <summary>
        /// Ширина (в пикселях) области, отображающей изображение
        /// </summary>
        public int AreaWidth;

        /// <summary>
        /// Ширина (в пикселях) текущего отображаемого изображения
        /// </summary>
        public int CurrentImageWidth;
    }

    /// <summary>
    /// Реализует аргументы события NavigationStart,
    /// выставляемого перед началом операции навигации по записи
    /// </summary>
    public class NavigationStartEventArgs : EventArgs
    {

        /// <summary>
        /// Флаг разрешения навигации
        /// </summary>
        public bool IsNavigationAllowed;
    }
    
    public class PlayerControlsStateChangedEventArgs : EventArgs
    {
        public bool PlaybackStarted;
        public bool IsItFirstPart;
        public bool IsItLastPart;
        public bool IsFirstFrame;
        public bool IsLastFrame;
        public bool IsIndxInRecordBounds;
    }
    
    public class CompareWithReferenceImageEventArgs : EventArgs
    {
        public string PlateNumber;
        public string TargetImagePath;
        public string ReferenceImagePath;
        public System.Drawing.Image CurrentImage;
        public System.DateTime DT;
    }

    public class HistoryEntryEventArgs : EventArgs
    {
        public DateTime dateTime;
        public string number;

        public HistoryEntryEventArgs(DateTime dt, string number)
        {
            // Adding the ticks to a fresh DateTime copies the instant but drops the Kind, so the
            // result is always Unspecified.
            this.dateTime = new DateTime().AddTicks(dt.Ticks);          
            this.number = number;
        }
    }
    
    public class HistorySearchEventArgs : EventArgs
    {
        public DateTime DateTime;

        public DateTime DateTimeFrom;
        public DateTime DateTimeTo;
        
        public string ServerName;
        public string ChannelName;
        public string Number;
        public bool DetectedObjectsPresent;
        public VehicleDirection Direction;

        public int SelectedEntryIdx;
        
        public Remote.NotifyType NotifyType;
        
        public HistorySearchEventArgs()
        {
            DateTime = new DateTime();

            DateTimeFrom = new DateTime();
            DateTimeTo = new DateTime();

            ServerName = "";
            ChannelName = "";
            // Number is null rather than empty, so "no number filter" is kept apart from a search
            // for an empty string.
            Number = null;

            DetectedObjectsPresent = false;

            Direction = VehicleDirection.Undefined;

            // An index of -1 means no history entry has been selected.
            SelectedEntryIdx = -1;

            NotifyType = Remote.NotifyType.None;
        }

        public HistorySearchEventArgs(DateTime dt, string number, bool detectedObjectsPresent, int entryIdx, VehicleDirection direction = VehicleDirection.Undefined)
        {
            // This copies the instant with Kind reset to Unspecified, just as the range
            // constructor does below.
            this.DateTime = new DateTime().AddTicks(dt.Ticks);

            // A default DateTime (ticks 0) means no time was given, and the search then covers the
            // whole range. Otherwise it is a window of an hour either side, so 12:30 searches from
            // 11:30 to 13:30.
            if (dt != new DateTime())
            {
                DateTimeFrom = DateTime.AddHours(-1);
                DateTimeTo = DateTime.AddHours(1);
            }
            else
            {
                DateTimeFrom = DateTime.MinValue;
                DateTimeTo = DateTime.MaxValue;
            }

            // ChannelName is not set here and stays null, unlike the parameterless constructor,
            // which sets it to an empty string.
            ServerName = "";
            Number = number;

            DetectedObjectsPresent = detectedObjectsPresent;

            Direction = direction;
            
            SelectedEntryIdx = entryIdx;

            NotifyType = Remote.NotifyType.None;
        }

        public HistorySearchEventArgs(DateTime from, DateTime to, string point, string number, bool detectedObjectsPresent, int entryIdx, VehicleDirection direction = VehicleDirection.Undefined)
        {
            // DateTime stays at its default here, and the range is taken as given, with no check
            // that from comes before to. ChannelName is left null.
            this.DateTimeFrom = new DateTime().AddTicks(from.Ticks);
            this.DateTimeTo = new DateTime().AddTicks(to.Ticks);

            ServerName = point;
            Number = number;

            DetectedObjectsPresent = detectedObjectsPresent;

            Direction = direction;

            SelectedEntryIdx = entryIdx;

            NotifyType = Remote.NotifyType.None;
        }
    }

    /// <summary>
    /// Аргументы события получения нового кадра для капчера
    /// </summary>
    public class RenderTargetUpdateCompleteEventArgs : EventArgs
    {

        /// <summary>
        /// Идентификатор камеры
        /// </summary>
        public int Id;
    }
    
    /// <summary>
    /// Аргументы события изменения данных об объекте контроля в истории
    /// </summary>
    public class VehicleInfoEditEventArgs : EventArgs
    {

        /// <summary>
        /// Дата и время объекта в истории
        /// </summary>
        public DateTime DT;

        /// <summary>
        /// Индекс элемента истории
        /// </summary>
        public int idx;

        /// <summary>
        /// Старая информация об объекте контроля
        /// </summary>
        public InspectionVehicleInfo oldVehicleInfo;

        /// <summary>
        /// Новая информация об объекте контроля
        /// </summary>
        public InspectionVehicleInfo newVehicleInfo;

        public VehicleInfoEditEventArgs()
        {
            // DT starts at MinValue, and both vehicle info objects are created up front, so
            // handlers can fill them without null checks.
            DT = DateTime.MinValue;
            oldVehicleInfo = new InspectionVehicleInfo();
            newVehicleInfo = new InspectionVehicleInfo();
        }
    }
}

namespace DorvaFen.Core.Classes.Events.Hardware
{
    using System.Collections.Generic;
    using System;
    using DorvaFen.Core.Classes.Hardware;
    using DorvaFen.Core.Classes.Settings;
    using DorvaFen.Core.Classes.Serialization;
    using DorvaFen.Core.Classes.Inspection;
    using DorvaFen.Core.Classes.Video;
    
    
    /// <summary>
    /// Описывает пользовательское событие, информирующее о текущих свойствах камеры
    /// </summary>
    public class CameraCapabilitiesEvent
    {
        
        /// <summary>
        /// Номер камеры
        /// </summary>
        public int Channel { get; set; }
        
        /// <summary>
        /// ID камеры
        /// </summary>
        public int CameraId { get; set; }
        
        /// <summary>
        /// Список свойств камеры
        /// </summary>
        public List<CameraCapabilities> Capabilities { get; set; }
    }
    
    public class ErrorEventArgs : EventArgs
    {
        public long ErrorCode;
        public string Description;
    }
    
    public class HardwareConnectionStateEvent : EventArgs, DorvaFen.Core.Classes.Serialization.IBinarySerializable
    {
        /// <summary>
        /// The SerializableValue indexes set the order of the binary fields, so changing or reusing
        /// one breaks data exchanged with the other side.
        /// </summary>
        [SerializableValue(0)]
        public HardwareDescriptor Device { get; set; }

        [SerializableValue(1)]
        public DeviceConnectionState State { get; set; }

        public HardwareConnectionStateEvent()
        {
            // The device starts as an empty descriptor rather than null, and the state starts as
            // UNDEFINED until a real report arrives.
            Device = new HardwareDescriptor();
            State = DeviceConnectionState.UNDEFINED;
        }
    }
    

    
    /// <summary>
    /// Описывает аргументы для пользовательских событий,
    /// информирующих вызывающую сторону о событиях, 
    /// связанных с сервисами оборудования
    /// </summary>
    public class HardwareEventArgs: EventArgs
    {

        /// <summary>
        /// Аргументы события изменения состояния датчика
        /// </summary>
        public SensorStateChangedEventArgs SensorEvent { get; set; }

        /// <summary>
        /// Аргументы события, сигнализирующего о получении нового кадра 
        /// </summary>
        public NewCameraFrameEventArgs CameraEvent { get; set; }

        /// <summary>
        /// Аргументы события, сигнализирующего о получении нового кадра
        /// и содержащего данные о распознанном номере
        /// </summary>
        public Events.Services.RecognitionEventArgs RecognitionEvent { get; set; }

        /// <summary>
        /// Аргументы события, сигнализирующего о получении нового кадра
        /// и содержащего нформацию о найденных в нем объектах
        /// </summary>
        public Events.Services.DetectionEventArgs DetectionEvent { get; set; }

        /// <summary>
        /// Аргументы события, сигнализирующего об ошибке оборудования
        /// </summary>
        public ErrorEventArgs ErrorEvent { get; set; }
    }
    
    /// <summary>
    /// Описывает аргументы события о получении нового кадра
    /// </summary>
    public class NewCameraFrameEventArgs : EventArgs
    {
        /// <summary>
        /// Структура, содержащая информацию о полученном кадре
        /// </summary>
        public FrameDescription Frame;

        /// <summary>
        /// Признак того, что кадр относится к изображению днища
        /// </summary>
        public bool IsBottomImage;
    }

    /// <summary>
    /// Информация о сигнале с датчика
    /// </summary>
    public class SensorStateChangedEventArgs : EventArgs
    {

        /// <summary>
        /// Содержит ли событие сигнал с канала, или это просто таймонт?
        /// </summary>
        public bool ContainsStateChange;

        /// <summary>
        /// Канал, к которому относится данный сигнал с датчика
        /// </summary>
        public int Channel;

        /// <summary>
        /// Надо ли игнорировать установку задержки между запусками инспекции?
        /// </summary>
        public bool IgnoreDelay;

        /// <summary>
        /// Обнаружена ошибка датчика? С целью предотвращения "замирания"
        /// видеосигнала при заедании датчика в состоянии "включено"
        /// </summary>
        public bool SensorErrorDetected;

        /// <summary>
        /// Флаг остановки движения
        /// </summary>
        public bool ContainsMotionPause;

        /// <summary>
        /// Флаг остановки движения вагона
        /// </summary>
        public bool MotionPaused;

        /// <summary>
        /// Флаг сигнала с датчика милестоуна
        /// </summary>
        public bool ContainsMilestone;

        /// <summary>
        /// Дата и время границы вагонов
        /// </summary>
        public System.DateTime BorderDT;

        /// <summary>
        /// Признак игнорирования сигнала границы вагонов
        /// </summary>
        public bool IgnoreBorder;

        public SensorStateChangedEventArgs()
        {
            // Events are taken to carry a state change unless a sender clears this flag to report
            // a timeout only.
            ContainsStateChange = true;
        }
    }


    /// <summary>
    /// Аргументы события доставки нового кадра из видеокамеры
    /// </summary>
    public class FrameReceivedEventArgs : EventArgs
    { 

        /// <summary>
        /// Указатель на изображение кадра
        /// </summary>
        public System.IntPtr PImage;

        /// <summary>
        /// Указатель, определяемый типом видеопотока
        /// </summary>
        public System.IntPtr SpecialPtr;

        /// <summary>
        /// Размер захватываемого изображения в байтах
        /// </summary>
        public ulong ImageSize;

        /// <summary>
        /// Ширина изображения в пикселях
        /// </summary>
        public uint ImageWidth;

        /// <summary>
        /// Высота изображения в пикселях
        /// </summary>
        public uint ImageHeight;

        /// <summary>
        /// Тип изображения кадра
        /// </summary>
        public Hardware.FrameImageType ImageType;

        /// <summary>
        /// Необходимость воспроизведения изображения, «зеркального» горизонтально
        /// </summary>
        public bool NeedFlip;

        /// <summary>
        /// Дата и время получения кадра
        /// </summary>
        public System.DateTime DT;

        /// <summary>
        /// Необходимость запросить освобождение буфера после завершения обработки события
        /// </summary>
        public bool FreeAfterProcess;

        /// <summary>
        /// Признак того, что кадр был обнаружен, но не был отправлен на запись
        /// из-за ограничения количества кадров записи
        /// </summary>
        public bool FrameWasDiscarded;
    }

    /// <summary>
    /// Аргументы события изменения значения линий порта GPIO
    /// </summary>
    public class GPIOValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Обнаружена ошибка датчика? С целью предотвращения "замирания"
        /// видеосигнала при заедании датчика в состоянии "включено"
        /// Дублируется из SensorStateChangedEventArgs
        /// </summary>
        public bool SensorErrorDetected;

        /// <summary>
        /// Новое состояние линий порта GPIO
        /// </summary>
        public byte GPIOValue;

        /// <summary>
        /// Надо ли игнорировать установку задержки между запусками инспекции?
        /// </summary>
        public bool IgnoreDelay;
    }
}
namespace DorvaFen.Core.Classes.Database
{
    using System.Collections.Generic;
    using System;
    using DorvaFen.Core.Classes.Serialization;
    using DorvaFen.Core.Classes.Inspection;
    
    
    public class CentralizedDbDelta : IBinarySerializable
    {
        
        /// <summary>
        /// Indexes 0 to 13 set the binary layout sent for central database sync. New fields need
        /// new indexes, and existing ones must keep theirs.
        /// </summary>
        [SerializableValue(0)]
        public DbOperation Operation { get; set; }
        
        [SerializableValue(1)]
        public string Table { get; set; }
        
        [SerializableValue(2)]
        public string Condition { get; set; }
        
        [SerializableValue(3)]
        public int Channel { get; set; }
        
        [SerializableValue(4)]
        public string ChannelName { get; set; }

        [SerializableValue(5)]
        public string DtStr { get; set; }
        
        [SerializableValue(6)]
        public string PlateNumber { get; set; }
        
        [SerializableValue(7)]
        public string Vendor { get; set; }
        
        [SerializableValue(8)]
        public string Model { get; set; }
        
        [SerializableValue(9)]
        public string Owner { get; set; }
        
        [SerializableValue(10)]
        public string Driver { get; set; }
        
        [SerializableValue(11)]
        public string Registration { get; set; }
        
        [SerializableValue(12)]
        public VehicleDirection Direction { get; set; }
        
        [SerializableValue(13)]
        public string TrailerNumber { get; set; }

        /// <summary>
        /// The crop bounds carry no SerializableValue and so do not travel with the binary form. A
        /// receiver always sees their default of 0.
        /// </summary>
        public int CropBegin { get; set; }
        public int CropEnd { get; set; }

        public CentralizedDbDelta()
        {
            // A new delta is an insert by default, so updates and deletes must set Operation
            // explicitly.
            Operation = DbOperation.INSERT;
            Channel = 0;
            // Strings start empty rather than null, except Table, Condition and ChannelName, which
            // stay null unless set.
            DtStr = "";
            PlateNumber = "";
            Vendor = "";
            Model = "";
            Owner = "";
            Driver = "";
            Registration = "";
            Direction = VehicleDirection.Undefined;
            CropBegin = 0;
            CropEnd = 0;
        }
    }
}
