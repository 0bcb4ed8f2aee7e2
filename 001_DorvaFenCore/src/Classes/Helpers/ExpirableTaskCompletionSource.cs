/*
 * A CancellationTokenSource started with the timeout fires a callback that completes the task with
 * default(TResult) if nothing else has completed it. Every setter disposes that source first,
 * which stops its timer, so an expiry after a result has been set does nothing.
 */
using DorvaFen.Core.Interfaces;
using DorvaFen.Core.Utilities;
using System.Threading;
using System.Threading.Tasks;

namespace DorvaFen.Core.Classes.Helpers

{
    /// <summary>
    /// Wrapper for TaskCompletionSource which automaticaly cancel awaiting after specified time (ms)
    /// </summary>
    public class ExpirableTaskCompletionSource<TResult>
    {
        readonly TaskCompletionSource<TResult> _tcs;
        readonly CancellationTokenSource _cancel;

        /// <summary>
        /// 35000 ms is 35 seconds.
        /// </summary>
        public const int DEFAULT_CANCEL_TIMEOUT = 35000;

        static readonly ILogger _logger = new NLogLogger(typeof(ExpirableTaskCompletionSource<>).ToString());
        public Task<TResult> Task => _tcs?.Task;

        public ExpirableTaskCompletionSource(int cancelTimeoutMs = DEFAULT_CANCEL_TIMEOUT)
        {
            _tcs = new TaskCompletionSource<TResult>();
            _cancel = new CancellationTokenSource(cancelTimeoutMs);
            // Passing true posts the callback to the synchronization context captured here, if
            // there is one.
            _cancel.Token.Register(() =>
            {
                _logger.Trace("Request cancellation");
                TrySetResult(default(TResult));
            }, true);
        }

        public void SetResult(TResult result)
        {
            _cancel.Dispose();
            _tcs?.SetResult(result);
        }

        public bool TrySetResult(TResult result)
        {
            _cancel.Dispose();
            // Returns false when the task was already completed, for example by the timeout
            // callback.
            return _tcs?.TrySetResult(result) == true;
        }

        public void SetCanceled()
        {
            _cancel.Dispose();
            // Unlike TrySetResult, this throws if the task has already completed.
            _tcs.SetCanceled();
        }
    }
}
