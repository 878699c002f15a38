/*
 * Carries the unit's byte stream over TCP. Connect opens port 2000 at the address from the
 * UnitAddress app setting, or a built-in default, and starts a thread that reads one byte at a
 * time and raises DataReceivedEvent for each byte. Clear closes the connection and reconnects.
 * Send and read failures are swallowed or end the reader thread, which leaves recovery to the
 * caller's retries.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Linq;

namespace Maestro.Interface.Communication {
    public class TcpChannel : IChannel, IDisposable {
        private static readonly string Address = ConfigurationManager.AppSettings["UnitAddress"] ?? "169.254.1.1";
        private TcpClient _tcpClient = new TcpClient();
        private Stream _stream;
        private Thread _thread;

        // A unit that is gone loses the packet; PacketChannel's retries then report the disconnection.
        public void SendPacket(byte[] buffer) {
            try {
                _stream.Write(buffer, 0, buffer.Length);
            } catch (IOException) {
            } catch (ObjectDisposedException) {
            }
        }


        public event Action<object, IEnumerable<byte>> DataReceivedEvent;

        public void Clear() {
            _tcpClient.Close();
            _tcpClient = new TcpClient();
            try {
                // A failed reconnect is swallowed so that Clear never throws a SocketException
                // into the retry loop that calls it.
                Connect();
            } catch (SocketException) {
            }
        }

        public void Connect() {
            _tcpClient.Connect(Address, 2000);
            _stream = _tcpClient.GetStream();
            // Each Connect starts a new reader on the new stream; the old reader ends when its
            // stream is closed.
            _thread = new Thread(ThreadMethod);
            _thread.Start(_stream);
        }

        /// <summary>
        /// Probes with a separate, throwaway connection and never touches the channel's own client.
        /// </summary>
        public bool IsAvailable {
            get {
                TcpClient tcp = null;
                try {
                    tcp = new TcpClient();
                    tcp.Connect(Address, 2000);
                }
                catch (Exception) {
                    return false;
                }
                finally {
                    if (tcp != null) tcp.Close();
                }
                return true;
            }
        }

        public void Dispose() {
            if (_tcpClient == null) return;

            // Closing first ends a read that is waiting for data, which an abort cannot interrupt.
            if (_tcpClient.Connected) _tcpClient.Close();

            if (_thread != null && _thread.IsAlive) {
                _thread.Abort();
                _thread.Join();
            }
        }

        /// <summary>
        /// Every byte is delivered as its own one-element event.
        /// </summary>
        private void ThreadMethod(object stream) {
            while (true) {
                try {
                    // A timeout just loops back to read again; an abort, an I/O error or disposal
                    // ends the thread.
                    var b = ((Stream) stream).ReadByte();
                    // End of stream: the peer closed the connection; a retry's Clear reconnects.
                    if (b < 0) return;
                    if (b >= 0 && b <= 256) InvokeDataReceivedEvent(new List<byte> { (byte) b });
                } catch (TimeoutException) {
                } catch (ThreadAbortException) {
                    return;
                } catch (IOException) {
                    return;
                } catch (ObjectDisposedException) {
                    return;
                }
            }
        }

        private void InvokeDataReceivedEvent(IEnumerable<byte> list) {
            var handler = DataReceivedEvent;
            if (handler != null) handler(this, list);
        }
    }
}
