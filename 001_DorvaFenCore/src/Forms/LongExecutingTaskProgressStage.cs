/*
 * Sends staged progress of a long task to an IProgress sink. The wrapper reports value 0 when
 * constructed, then one more per SetNextStage call, always with the stage count as maximum.
 */
using System;

namespace DorvaFen.Core.Forms
{
    public class LongExecutingTaskProgressStageWrapper
    {

        private readonly int _maxProgressCount;
        private int _currentProgressValue;
        private readonly IProgress<LongExecutingTaskReporter> _progress;

        public LongExecutingTaskProgressStageWrapper(IProgress<LongExecutingTaskReporter> progress, int stagesCount)
        
        {
            _progress = progress;
            // Taken as given; a zero or negative count is not rejected.
            _maxProgressCount = stagesCount;
            _currentProgressValue = 0;

            var progressUiModel = new LongExecutingTaskReporter
            {
                ProgressMessage = "Инициализация...",
                TotalProgressMin = 0,
                TotalProgressMax = _maxProgressCount,
                TotalProgressValue = _currentProgressValue,
            };

            _progress.Report(progressUiModel); 
        }

        public void SetNextStage(string stageName)
        {

            // Incremented before reporting, so with 3 stages the first call reports 1 of 3; calls
            // past the count exceed the maximum unclamped.
            _currentProgressValue++;

            // A new object per report, so earlier snapshots are never changed afterwards.
            var progressUiModel = new LongExecutingTaskReporter
            {
                ProgressMessage = stageName,
                TotalProgressMin = 0,
                TotalProgressMax = _maxProgressCount,
                TotalProgressValue = _currentProgressValue,

            };

            _progress.Report(progressUiModel);

        }


    }


    public class LongExecutingTaskReporter
    {
        public int TotalProgressMin { get; set; }
        public int TotalProgressMax { get; set; }
        public int TotalProgressValue { get; set; }
        public string ProgressMessage { get; set; }

        public LongExecutingTaskReporter()
        {
            TotalProgressMax = TotalProgressValue = TotalProgressMin = 0;
            ProgressMessage = "";
        }

        /// <summary>
        /// Copies all four properties; a null reference throws NullReferenceException.
        /// </summary>
        public LongExecutingTaskReporter(LongExecutingTaskReporter reference)

        {
            this.TotalProgressMin = reference.TotalProgressMin;
            this.TotalProgressMax = reference.TotalProgressMax;
            this.TotalProgressValue = reference.TotalProgressValue;
            this.ProgressMessage = reference.ProgressMessage;

        }

    }

}
