/*
 * Integration tests for the server and client transport. They cover port choice when the asked-for
 * port is taken, start, restart and stop, and the id and echo exchange after connecting. They also
 * cover disconnect notices in both directions, a failed connect when the client's local port is
 * taken, and equality of server entries. CanConnect probes a loopback port with a plain TCP
 * connect.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using DorvaFen.Remote.Interface.Client;
using DorvaFen.Remote.Interface.Server;
using Xunit;

namespace DorvaFen.Tests.Remote
{
    public class RemoteLinkTests
    {
        [Fact]
        public void ServerTakesTheNextFreePortAndStartsStopsAndRestarts()
        {
            // A plain listener holds this port, so the server must choose another; the assertion
            // expects a higher one.
            var busyPort = TestSupport.FreePort();
            var busy = new TcpListener(IPAddress.Any, busyPort);
            busy.Start();
            try
            {
                var server = new DorvaFenRemoteServer(busyPort);
                Assert.True(server.LocalEndPoint.Port > busyPort);

                server.Start();
                Assert.True(SpinWait.SpinUntil(() => CanConnect(server.LocalEndPoint.Port), TestSupport.Timeout));

                var newPort = TestSupport.FreePort();
                // Restart moves the listener to the given port, as the next two assertions check.
                server.Restart(newPort);
                Assert.Equal(newPort, server.LocalEndPoint.Port);
                Assert.True(SpinWait.SpinUntil(() => CanConnect(newPort), TestSupport.Timeout));

                server.Stop();
                Assert.True(server.IsStopped);
                // After Stop the port no longer accepts connections.
                Assert.False(CanConnect(newPort));
            }
            finally
            {
                busy.Stop();
            }
        }

        [Fact]
        public void ClientGetsItsIdKeepsTheLinkAndSeesTheServerGo()
        {
            // Nothing listens on the port below the server's, so the client steps up to it.
            var server = new DorvaFenRemoteServer(TestSupport.FreePort() + 1);
            server.Start();
            var client = new ObservedClient(server.LocalEndPoint.Port - 1);
            var serverGone = new TaskCompletionSource<bool>();
            client.ServerDisconnected += (s, e) => serverGone.TrySetResult(true);

            Assert.True(client.Connect().Wait(TestSupport.Timeout) && !client.IsDisconnected);
            // The id the server assigns is expected to be 32 characters long.
            Assert.Equal(32, client.IdReceived.Await().Length);
            // The test sends nothing, yet an echo response arrives, so the exchange happens on its
            // own after connecting.
            Assert.True(client.EchoAnswered.Await());

            server.Stop();
            Assert.True(serverGone.Await());
            // The flag is polled with a timeout, since it is not asserted to be set at the moment
            // the event fires.
            Assert.True(SpinWait.SpinUntil(() => client.IsDisconnected, TestSupport.Timeout));
        }

        [Fact]
        public void ClientDisconnectIsReportedToTheServer()
        {
            var server = new DorvaFenRemoteServer(TestSupport.FreePort());
            server.Start();
            var client = new ObservedClient(server.LocalEndPoint.Port);
            var clientGone = new TaskCompletionSource<string>();
            server.ClientDisconnected += (s, goneId) => clientGone.TrySetResult(goneId);
            client.Connect().Wait(TestSupport.Timeout);
            var id = client.IdReceived.Await();

            client.Disconnect();

            // The server reports the departing client by the same id it assigned on connect.
            Assert.Equal(id, clientGone.Await());
            server.Stop();
        }

        [Fact]
        public void AClientThatCannotTakeItsLocalPortFailsToConnect()
        {
            var busy = new TcpListener(IPAddress.Any, TestSupport.FreePort());
            busy.Start();
            try
            {
                // The local endpoint is the busy listener's own, so binding the client's socket to
                // it is expected to fail; the remote is just a free loopback port.
                var client = new DorvaFenRemoteClient(new IPEndPoint(IPAddress.Loopback, TestSupport.FreePort()), (IPEndPoint)busy.LocalEndpoint);
                var failed = new TaskCompletionSource<Exception>();
                client.ConnectionFailed += (s, e) => failed.TrySetResult(e);
                // Failure shows both in Connect's result and in ConnectionFailed, whose argument
                // is the socket error.
                Assert.False(client.Connect().Result);
                Assert.IsType<SocketException>(failed.Await());
            }
            finally
            {
                busy.Stop();
            }
        }

        [Fact]
        public void EqualServerEntriesAreOneEntryInASet()
        {
            // The two entries differ only in Tip; one set member means equality and hashing ignore
            // Tip.
            var entries = new System.Collections.Generic.HashSet<ServerConnectionInfo>
            {
                new ServerConnectionInfo { Address = "10.0.0.5", Port = 46802 },
                new ServerConnectionInfo { Address = "10.0.0.5", Port = 46802, Tip = "КПП 1" }
            };
            Assert.Single(entries);
        }

        /// <summary>
        /// Returns true only if a TCP connect to the loopback port succeeds; the TcpClient is
        /// disposed either way.
        /// </summary>
        private static bool CanConnect(int port)
        {
            using (var tcp = new TcpClient())
            {
                try
                {
                    tcp.Connect(IPAddress.Loopback, port);
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }
    }
}
