using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using DorvaFen.Core.Classes.Remote;
using DorvaFen.Core.Classes.Remote.Messages;
using DorvaFen.Core.Classes.Remote.Messages.MessageTypes;
using DorvaFen.Core.Classes.Serialization;
using DorvaFen.Core.Interfaces;
using DorvaFen.Core.Utilities;

namespace DorvaFen.Remote.Interface.Server
{
    /// <summary>
    /// Sends and receives messages over one network stream. Each message travels as the start
    /// marker, its length (Int32, little-endian), the bytes of <see cref="BinarySerializer{T}"/>
    /// and the end marker. A background reader turns the bytes back into the message class that
    /// matches the message type.
    /// </summary>
    public class NetworkStreamWorker : IDisposable
    {
        private static readonly ILogger _logger = new NLogLogger(typeof(NetworkStreamWorker).ToString());

        private static readonly byte[] StartToken = System.Text.Encoding.ASCII.GetBytes(Constants.START_OF_MESSAGE_TOKEN);
        private static readonly byte[] EndToken = System.Text.Encoding.ASCII.GetBytes(Constants.END_OF_MESSAGE_TOKEN);

        /// <summary>
        /// The binary serializer is not thread-safe, so every worker uses it under this lock.
        /// </summary>
        private static readonly object SerializerLock = new object();

        private static readonly Dictionary<MessageType, Type> MessageClasses = typeof(AbstractMessage).Assembly.GetTypes()
            .Where(t => typeof(AbstractMessage).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
            .ToDictionary(t => ((AbstractMessage)Activator.CreateInstance(t)).Type);

        private readonly NetworkStream _stream;
        private readonly object _writeLock = new object();
        private volatile bool _disposed;

        public event EventHandler<AbstractMessage> MessageReceived;

        public event EventHandler<Exception> StreamNotAvailable;

        public event EventHandler ErrorOccured;

        public NetworkStreamWorker(NetworkStream stream)
        {
            _stream = stream;
            _stream.ReadTimeout = Constants.STREAMS_READING_TIMEOUT;
            _stream.WriteTimeout = Constants.STREAMS_WRITING_TIMEOUT;
        }

        public void StartReceivingMessageFromStream()
        {
            Task.Factory.StartNew(ReceiveMessages, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Writes the message in full; several threads may send at once.
        /// </summary>
        /// <param name="needToResponse">The message opens an exchange whose answer comes back on
        /// this link; it is sent like any other.</param>
        public void SendMessageToStream(AbstractMessage msg, bool needToResponse = false)
        {
            var payload = new MemoryStream();
            lock (SerializerLock)
            {
                TypesBinarySerialization.SerializeFromType(msg, msg.GetType(), ref payload);
            }

            var frame = new MemoryStream();
            frame.Write(StartToken, 0, StartToken.Length);
            frame.Write(BitConverter.GetBytes((int)payload.Length), 0, sizeof(int));
            payload.WriteTo(frame);
            frame.Write(EndToken, 0, EndToken.Length);
            var bytes = frame.ToArray();

            try
            {
                lock (_writeLock)
                {
                    for (var offset = 0; offset < bytes.Length; offset += Constants.MAX_BATCH_SIZE)
                        _stream.Write(bytes, offset, Math.Min(Constants.MAX_BATCH_SIZE, bytes.Length - offset));
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                _logger.Error($"Can't send {msg.Type}", e);
                OnStreamNotAvailable(e);
            }
        }

        public void Dispose()
        {
            _disposed = true;
            _stream.Close();
        }

        private void ReceiveMessages()
        {
            try
            {
                while (!_disposed)
                {
                    var payload = ReadFrame();
                    AbstractMessage message;
                    try
                    {
                        if (payload == null)
                            throw new InvalidDataException("Message end marker is missing");

                        // The second block of a message holds its type.
                        var type = (MessageType)BitConverter.ToInt32(payload, 4);
                        lock (SerializerLock)
                        {
                            message = (AbstractMessage)TypesBinarySerialization.DeserializeFromType(payload, MessageClasses[type]);
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.Error("Can't decode a received message", e);
                        ErrorOccured?.Invoke(this, EventArgs.Empty);
                        continue;
                    }

                    MessageReceived?.Invoke(this, message);
                }
            }
            catch (Exception e)
            {
                OnStreamNotAvailable(e);
            }
        }

        private void OnStreamNotAvailable(Exception e)
        {
            if (!_disposed)
                StreamNotAvailable?.Invoke(this, e);
        }

        /// <summary>
        /// Reads the next message: skips to the start marker, then reads the length, the payload
        /// and the end marker. Null when the end marker is not where the length says.
        /// </summary>
        private byte[] ReadFrame()
        {
            var matched = 0;
            var one = new byte[1];
            while (matched < StartToken.Length)
            {
                ReadExactly(one, 1);
                matched = one[0] == StartToken[matched] ? matched + 1 : (one[0] == StartToken[0] ? 1 : 0);
            }

            var length = new byte[sizeof(int)];
            ReadExactly(length, length.Length);
            var payload = new byte[BitConverter.ToInt32(length, 0)];
            ReadExactly(payload, payload.Length);

            var end = new byte[EndToken.Length];
            ReadExactly(end, end.Length);
            return end.SequenceEqual(EndToken) ? payload : null;
        }

        /// <summary>
        /// Waits through read timeouts (reported as WouldBlock under Mono): the link may be idle
        /// longer than the timeout.
        /// </summary>
        private void ReadExactly(byte[] buffer, int count)
        {
            var offset = 0;
            while (offset < count)
            {
                int read;
                try
                {
                    read = _stream.Read(buffer, offset, count - offset);
                }
                catch (IOException e) when (!_disposed && e.InnerException is SocketException se && (se.SocketErrorCode == SocketError.TimedOut || se.SocketErrorCode == SocketError.WouldBlock))
                {
                    continue;
                }

                if (read == 0)
                    throw new EndOfStreamException("The remote side closed the link");
                offset += read;
            }
        }
    }
}
