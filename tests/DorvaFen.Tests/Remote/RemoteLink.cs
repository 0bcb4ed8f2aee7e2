/*
 * Test fixture that starts a loopback server and connects two clients to it, ready for use.
 * ObservedClient keeps the client's usual message handling and also completes a task when the
 * server sets its id or answers the echo, so tests can wait for those messages. RemoteLink waits
 * on the id task for each client before going on. It then disconnects both clients before it stops
 * the server.
 */
using System;
using System.Threading.Tasks;
using DorvaFen.Core.Classes.Remote.Messages.MessageTypes;
using DorvaFen.Remote.Interface.Client;
using DorvaFen.Remote.Interface.Server;

namespace DorvaFen.Tests.Remote
{
    /// <summary>
    /// A client that reports the id the server gives it.
    /// </summary>
    internal class ObservedClient : DorvaFenRemoteClient
    {
        public readonly TaskCompletionSource<string> IdReceived = new TaskCompletionSource<string>();
        public readonly TaskCompletionSource<bool> EchoAnswered = new TaskCompletionSource<bool>();

        public ObservedClient(int port) : base("127.0.0.1", port) { }

        /// <summary>
        /// Waits on IdReceived, so reading Id before the server has sent one holds the caller.
        /// </summary>
        public string Id => IdReceived.Await();

        protected override void ProcessMessage(SetIdMessage msg)
        {
            base.ProcessMessage(msg);
            // TrySetResult, so a repeated id message cannot throw on an already completed source.
            IdReceived.TrySetResult(msg.ClientId);
        }

        protected override void ProcessMessage(EchoResponse msg)
        {
            base.ProcessMessage(msg);
            EchoAnswered.TrySetResult(true);
        }
    }

    /// <summary>
    /// A started server on loopback with two connected clients that know their ids.
    /// </summary>
    internal sealed class RemoteLink : IDisposable
    {
        public readonly DorvaFenRemoteServer Server = new DorvaFenRemoteServer(TestSupport.FreePort());
        public readonly ObservedClient First;
        public readonly ObservedClient Second;

        public RemoteLink(Action<DorvaFenRemoteServer> configure = null)
        {
            // Handlers are attached before Start, so they are in place before either client
            // connects.
            configure?.Invoke(Server);
            Server.Start();
            First = Connect();
            Second = Connect();
        }

        private ObservedClient Connect()
        {
            var client = new ObservedClient(Server.LocalEndPoint.Port);
            if (!client.Connect().Wait(TestSupport.Timeout))
                throw new TimeoutException("Can't connect");
            // Holding here until the id arrives means each client has its server-assigned id
            // before the next one connects.
            client.IdReceived.Await();
            return client;
        }

        public void Dispose()
        {
            // Clients go first, then the server stops.
            First.Disconnect();
            Second.Disconnect();
            Server.Stop();
        }
    }
}
