using System;
using System.Timers;

namespace DorvaFen.Core.Classes.Helpers.Scenario
{
    /// <summary>
    /// Таймер для отсчета срабатывания условий.
    /// </summary>
    public class ConditionSatisfactionTimer
    {
        /// <summary>
        /// A time of zero is reserved to mean disabled, so an enabled timer must have a non-zero
        /// time.
        /// </summary>
        public readonly bool Enable;
        public readonly Int32 SatisfactionTime;
        private bool _elapsed;
        private Timer _timer = null;

        const Int32 DEFAULT_SATISFACTION_TIME = 0;

        /// <summary>
        /// Указывает сработали ли условия при включенном таймере
        /// </summary>
        public bool Elapsed => Enable && _elapsed;

        /// <summary>
        /// Создает новый объект таймера.
        /// </summary>
        /// <param name="enable">Включен ли ожидаемый период</param>
        /// <param name="satisfactionTime">Время выполнения условия</param>
        public ConditionSatisfactionTimer(bool enable, Int32 satisfactionTime = DEFAULT_SATISFACTION_TIME)
        {
            if (enable && satisfactionTime == DEFAULT_SATISFACTION_TIME)
            {
                throw new Exception(String.Format("Can't initialize enabled timer object with satisfaction time is equal to {0}", DEFAULT_SATISFACTION_TIME));
            }

            Enable = enable;
            SatisfactionTime = satisfactionTime;
        }

        /// <summary>
        /// Начинает отсчет ожидаемого времени.
        /// </summary>
        public void StartCountdown(Action onCountdownFinishedAction)
        {
            if (!Enable)
            {
                return;
            }

            _elapsed = false;

            // SatisfactionTime is in seconds; AutoReset false makes it fire once. A countdown still
            // running is dropped, so only the latest one finishes.
            _timer?.Dispose();
            _timer = new Timer(SatisfactionTime * 1000) { AutoReset = false };
            _timer.Elapsed += (s, a) =>
            {
                // Runs on a thread-pool thread, so the action must marshal any UI work itself.
                _elapsed = true;
                onCountdownFinishedAction();
                ((Timer)s).Dispose();
            };
            _timer.Start();
        }

        /// <summary>
        /// Отменяет ожидание.
        /// </summary>
        public void CancelCountdown()
        {
            if (!Enable)
            {
                return;
            }

            // Stopping clears the elapsed flag, so Elapsed reports only a countdown that finished
            // since the last start.
            _timer?.Stop();
            _timer?.Dispose();
            _elapsed = false;
        }

        /// <summary>
        /// Создает таймер из строки настроек
        /// </summary>
        /// <param name="satisfactionTimeString">Настройки таймера.</param>
        public static ConditionSatisfactionTimer CreateTimer(String satisfactionTimeString)
        {
            // A null string means disabled; a non-numeric string makes Convert.ToInt32 throw
            // FormatException.
            Int32 satTimeInt = Convert.ToInt32(satisfactionTimeString ?? DEFAULT_SATISFACTION_TIME.ToString());
            return satTimeInt != DEFAULT_SATISFACTION_TIME
                ? new ConditionSatisfactionTimer(true, satTimeInt)
                : new ConditionSatisfactionTimer(false);
        }

        /// <summary>
        /// Валидирует значение таймера.
        /// </summary>
        /// <param name="value">Определяемое значение таймера.</param>
        /// <returns>true если значение таймера правильное, иначе false</returns>
        public static Boolean ValidateSatisfactionTimeValue(decimal value)
        {
            // Convert.ToInt32 rounds to nearest, with ties to even, so 0.4 and 0.5 both count as
            // zero and are rejected.
            return Convert.ToInt32(value) != DEFAULT_SATISFACTION_TIME;
        }

        public override string ToString()
        {
            return string.Format("Timer: Enabled:{0}, Elapsed:{1}", Enable, _elapsed);
        }
    }
}
