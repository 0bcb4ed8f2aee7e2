using DorvaFen.Core.Classes.Inspection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DorvaFen.Core.Classes.Settings;
using System.Drawing;

namespace DorvaFen.Core.Classes.Helpers
{
    /// <summary>
    /// Глоабаьный класс, хранящий состояние контроллеров системы
    /// </summary>
    public static class GlobalStateWatcher
    {
        /// <summary>
        /// Состояния контроллеров
        /// </summary>
        static readonly List<InspectionChannelState> _states = new List<InspectionChannelState>();

        /// <summary>
        /// Объект блокировки объекта состояний
        /// </summary>
        static readonly object _lockObj = new object();

        /// <summary>
        /// Словарь соответствия итогового состояния контроллера и цвета индикатора
        /// </summary>
        static readonly Dictionary<ChannelStatus, Color> _overallColorDictionary = new Dictionary<ChannelStatus, Color>
        {
            { ChannelStatus.Unknown, Color.FromKnownColor(KnownColor.Control) },
            { ChannelStatus.Optimal, Color.Green },
            { ChannelStatus.Restricted, Color.Yellow },
            { ChannelStatus.Critical, Color.Red }
        };

        /// <summary>
        /// Событие, возникающее в случае обновления состояний контроллеров
        /// </summary>
        public static event EventHandler StateUpdated;

        /// <summary>
        /// Инициализирует коллекцию состояний контроллеров
        /// </summary>
        /// <param name="configs">Конфигурации системы для всех каналов контроллеров</param>
        public static void Init(List<SystemConfiguration> configs)
        {
            // Channels are added one by one, so duplicate channel numbers in the configurations
            // yield a single state; an empty list adds nothing.
            configs.ForEach(config => AddChannel(config.Channel));
        }

        /// <summary>
        /// Добавляет новый контроллер к состояниям
        /// </summary>
        /// <param name="channelNum">Номер контроллера</param>
        public static void AddChannel(int channelNum)
        {
            // Only the first state per channel number is kept, so a second call for the same
            // number is ignored. This check and the add run outside the lock that the other
            // methods take.
            if (_states.FirstOrDefault(state => state.Id == channelNum) == null)
            {
                _states.Add(new InspectionChannelState(channelNum));
            }
        }

        /// <summary>
        /// Устанавливает текущую активность для всех контроллеров или заданного контроллера
        /// </summary>
        /// <param name="activity">Активность</param>
        /// <param name="channelNum">Номер контроллера</param>
        public static void SetActivity(Activity activity, int channelNum = -1)
        {
            lock (_lockObj)
            {
                // A channel number of -1 means every channel; any other number that has no state
                // is ignored without error.
                if (channelNum == -1)
                {
                    // Handlers are raised after the lock is released, so a handler may call back
                    // into this class without deadlocking, but it may see a later state than this
                    // change.
                    _states.ForEach(state => state.SetActivity(activity));
                }
                else
                {
                    var state = _states.FirstOrDefault(st => st.Id == channelNum);
                    state?.SetActivity(activity);
                }
            }
            
            // Триггер событий
            StateUpdated?.Invoke(null, null);
        }

        /// <summary>
        /// Выполняет инверсию активности
        /// </summary>
        /// <param name="activity">Активность, если null - начинается инспектирование</param>
        public static void ToggleActivity(Activity? activity = null)
        {
            lock (_lockObj)
            {
                // A null activity is passed through to each state, which decides the toggle on its
                // own; all channels are always affected, with no per-channel option.
                _states.ForEach(state => state.ToggleActivity(activity));
            }

            // Триггер событий
            StateUpdated?.Invoke(null, null);
        }

        /// <summary>
        /// Сбрасывает все аппаратные неисправности для всех контроллеров или заданного контроллера
        /// </summary>
        /// <param name="channelNum">Номер контроллера</param>
        public static void ClearHardwareMalfunctions(int channelNum = -1)
        {
            lock (_lockObj)
            {
                if (channelNum == -1)
                {
                    // This only forwards the call; which malfunction flags count as hardware ones
                    // is decided by each state.
                    _states.ForEach(state => state.ClearHardwareMalfunctions());
                }
                else
                {
                    var state = _states.FirstOrDefault(st => st.Id == channelNum);
                    state?.ClearHardwareMalfunctions();
                }
            }

            // Триггер событий
            StateUpdated?.Invoke(null, null);
        }

        /// <summary>
        /// Добавляет неисправность для всех контроллеров или заданного контроллера
        /// </summary>
        /// <param name="malfunction">Неисправность</param>
        /// <param name="channelNum">Номер контроллера</param>
        public static void AddMalfunction(Malfunction malfunction, int channelNum = -1)
        {
            lock (_lockObj)
            {
                if (channelNum == -1)
                {
                    // The malfunction is treated as a bit flag in each state's mask, so adding the
                    // same one twice leaves a single bit set.
                    _states.ForEach(state => state.AddMalfunction(malfunction));
                }
                else
                {
                    var state = _states.FirstOrDefault(st => st.Id == channelNum);
                    state?.AddMalfunction(malfunction);
                }
            }

            // Триггер событий
            StateUpdated?.Invoke(null, null);
        }

        /// <summary>
        /// Удаляет неисправность для всех контроллеров или заданного контроллера
        /// </summary>
        /// <param name="malfunction">Неисправность</param>
        /// <param name="channelNum">Номер контроллера</param>
        public static void RemoveMalfunction(Malfunction malfunction, int channelNum = -1)
        {
            lock (_lockObj)
            {
                if (channelNum == -1)
                {
                    _states.ForEach(state => state.RemoveMalfunction(malfunction));
                }
                else
                {
                    var state = _states.FirstOrDefault(st => st.Id == channelNum);
                    state?.RemoveMalfunction(malfunction);
                }
            }

            // Триггер событий
            StateUpdated?.Invoke(null, null);
        }

        /// <summary>
        /// Устанавливает доступный режим инспектирования перед началом инспектирования контроллера
        /// </summary>
        /// <param name="mode">Доступный режим</param>
        /// <param name="channelNum">Номер контроллера</param>
        public static void SetAvailableInspectionMode(InspectionMode mode, int channelNum = -1)
        {
            lock (_lockObj)
            {
                if (channelNum == -1)
                {
                    // The same mode is given to every known channel; channels added later keep
                    // whatever mode their own state starts with.
                    _states.ForEach(state => state.SetAvailableInspectionMode(mode));
                }
                else
                {
                    var state = _states.FirstOrDefault(st => st.Id == channelNum);
                    state?.SetAvailableInspectionMode(mode);
                }
            }

            // Триггер событий
            StateUpdated?.Invoke(null, null);
        }

        /// <summary>
        /// Проверяет, что была обнаружена неисправность исчерпания места на компьютере хотя бы для одного контроллера
        /// </summary>
        /// <returns>True - В системе есть хотя бы один контроллер, для которого была обнаружена неисправность исчерпания места на компьютере, иначе - false</returns>
        public static bool IsOutOfSpaceDetected()
        {
            lock (_lockObj)
            {
                // The test is against the whole flag value, so a channel counts only when every
                // bit of NoStoragePlace is set in its mask.
                return _states.Any(state => (state.MalfunctionMask & (int)Malfunction.NoStoragePlace) == (int)Malfunction.NoStoragePlace);
            }
        }

        /// <summary>
        /// Проверяет, что контроллер с заданным номером отключен
        /// </summary>
        /// <param name="channelNum">Номер контроллера</param>
        /// <returns>True - в случае, если контроллер отключен, иначе - false</returns>
        public static bool IsChannelDisabled(int channelNum)
        {
            lock (_lockObj)
            {
                var state = _states.FirstOrDefault(st => st.Id == channelNum);
                // An unknown channel number is reported as disabled, so callers need not check
                // that the channel exists.
                return (state?.AvailableInspectionMode ?? InspectionMode.Disabled) == InspectionMode.Disabled;
            }
        }

        /// <summary>
        /// Производит оценку состояния заданного контроллера
        /// </summary>
        /// <param name="channelNum">Номер контроллера</param>
        /// <returns>Оценка состояния</returns>
        public static ChannelStateEvaluation EvaluateChannelState(int channelNum)
        {
            lock (_lockObj)
            {
                var ret = new ChannelStateEvaluation();
                var state = _states.FirstOrDefault(x => x.Id == channelNum);
                if (state != null)
                {
                    ret.ActivityDescription = state.CurrentActivity.GetLocaleInformation().Value;

                    // Each set flag contributes its localized name, joined with ", " in the order
                    // Enum.GetValues returns, which is ascending by the flag's numeric value. For
                    // example, a mask holding two flags gives "A, B", in the order their values
                    // sort.
                    if (state.MalfunctionMask != (int)Malfunction.None)
                    {
                        var sb = new StringBuilder();
                        foreach (Malfunction flag in Enum.GetValues(typeof(Malfunction)))
                        {
                            // None is skipped because its value ANDed with any mask equals itself,
                            // so it would always match.
                            if (flag != Malfunction.None && (state.MalfunctionMask & (int)flag) == (int)flag)
                            {
                                var locStr = flag.GetLocaleInformation().Value;
                                sb.Append((sb.Length > 0 ? ", " : "") + locStr);
                            }
                        }

                        ret.MalfunctionDescription = sb.ToString();
                    }
                    else
                        ret.MalfunctionDescription = Malfunction.None.GetLocaleInformation().Value;

                    ret.AvailableModesDescription = state.AvailableInspectionMode.GetLocaleInformation().Value;

                    // Severity rule: a mechanical malfunction or no storage space makes the
                    // channel Critical; any other set flag makes it Restricted; an empty mask
                    // leaves it Optimal.
                    var overallStatus = ChannelStatus.Optimal;
                    if ((state.MalfunctionMask & (int)Malfunction.MechanicalMalfunction) == (int)Malfunction.MechanicalMalfunction ||
                        (state.MalfunctionMask & (int)Malfunction.NoStoragePlace) == (int)Malfunction.NoStoragePlace)
                    {
                        overallStatus = ChannelStatus.Critical;
                    }
                    else if (state.MalfunctionMask != (int)Malfunction.None)
                    {
                        overallStatus = ChannelStatus.Restricted;
                    }

                    ret.ChannelStatusDescription = overallStatus.GetLocaleInformation().Value;
                    // Every ChannelStatus value used here must have an entry in the colour
                    // dictionary, or the indexer throws KeyNotFoundException.
                    ret.ChannelStatusColor = _overallColorDictionary[overallStatus];
                }
                else
                {
                    // Unknown channels get placeholder texts and the neutral Control colour
                    // instead of an error.
                    ret.ChannelStatusDescription = ChannelStatus.Unknown.GetLocaleInformation().Value;
                    ret.ChannelStatusColor = _overallColorDictionary[ChannelStatus.Unknown];
                    ret.ActivityDescription = Activity.Unknown.GetLocaleInformation().Value;
                    ret.MalfunctionDescription = Malfunction.None.GetLocaleInformation().Value;
                    ret.AvailableModesDescription = InspectionMode.Disabled.GetLocaleInformation().Value;
                }

                return ret;
            }
        }
    }
}
