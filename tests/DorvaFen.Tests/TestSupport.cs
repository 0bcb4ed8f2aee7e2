/*
 * Provides shared test helpers: one 20-second timeout, a free loopback port, a bounded wait on a
 * TaskCompletionSource, and BlockingQueue. BlockingQueue passes items raised by events to the test
 * thread in order and fails after the same timeout.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace DorvaFen.Tests
{
    internal static class TestSupport
    {
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

        public static int FreePort()
        {
            // Port 0 lets the system pick an unused port; stopping the listener releases it for
            // the test to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Waits for a result, failing the test after the timeout.
        /// </summary>
        public static T Await<T>(this TaskCompletionSource<T> source)
        {
            // A faulted task makes Wait throw its AggregateException; a timeout becomes a
            // TimeoutException, so a test never hangs.
            if (!source.Task.Wait(Timeout))
                throw new TimeoutException("The expected event did not come");
            return source.Task.Result;
        }
    }
}

namespace DorvaFen.Tests
{
    /// <summary>
    /// Items raised by events, taken in order with a timeout.
    /// </summary>
    internal sealed class BlockingQueue<T>
    {
        private readonly System.Collections.Concurrent.BlockingCollection<T> _items = new System.Collections.Concurrent.BlockingCollection<T>();

        public void Add(T item) => _items.Add(item);

        /// <summary>
        /// Take turns a missing event into a TimeoutException instead of blocking forever.
        /// </summary>
        public T Take() => TryTake(TestSupport.Timeout, out var item) ? item : throw new System.TimeoutException("The expected event did not come");

        public bool TryTake(System.TimeSpan timeout, out T item) => _items.TryTake(out item, timeout);
    }
}
