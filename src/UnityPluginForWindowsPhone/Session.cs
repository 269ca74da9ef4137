/*
 * Manages one server link over both TCP and UDP to the same host and port. ConnectTCP and
 * ConnectUDP open sockets asynchronously and, on success, start receive loops that copy each
 * received chunk into shared ShareNetWork queues under their locks. sendMessageTCP and
 * sendMessageUDP frame a Message as a 10-byte header (command, compression flag, 4-byte ID, 4-byte
 * length) followed by the payload. Link state lives in static ShareNetWork flags: isConnect gates
 * TCP sends, disconnect decides whether a failed TCP receive reconnects, and disconnectudp tracks
 * UDP. setnullTCP tears both sockets down and sets the flags so nothing reconnects by itself.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;

namespace UnityPluginForWindowsPhone
{
	public class Session
	{
		private const int MAX_BUFFER_SIZE_UDP = 8192;

        private const int MAX_BUFFER_SIZE = 8192;

		private const int TIMEOUT_MILLISECONDS = 3000;

		private static System.Threading.ManualResetEvent _clientUdpDone = new System.Threading.ManualResetEvent(false);

		/// <summary>
		/// Next acknowledged UDP ID. sendMessageUDP hands it out and increments it when ack is 1.
		/// </summary>
		public int ID;

		public List<int> lid;

		/// <summary>
		/// Messages sent over UDP with a non-negative ID, keyed by that ID, with their send time.
		/// sendMessageUDP adds entries, and nothing in this class removes them.
		/// </summary>
		public Dictionary<int, Ack> lack;

		public Dictionary<int, int> lbytone;

		private int port;

		private string host;

		private Socket _streamSocket;

		private Socket _udpSocket;

		public Messenger itsMessenger;

        /// <summary>
        /// Built once in the constructor and reused by every ConnectTCP, including reconnects.
        /// </summary>
        public IPEndPoint tcpremoteEndPoint;


        /// <summary>
        /// Guarded by ShareNetWork._lockertcp. ReceiveTCP and CloseTCP already hold that lock when
        /// they use this property, and C# locks are re-entrant on the same thread, so those calls
        /// do not block.
        /// </summary>
        public Socket TCPSocket
        {
            get
            {
                Socket result;
                lock (ShareNetWork._lockertcp)
                {
                    result = this._streamSocket;
                }
                return result;
            }
            set
            {
                lock (ShareNetWork._lockertcp)
                {
                    this._streamSocket = value;
                }
            }
        }

        public Socket UDPSocket
        {
            get
            {
                Socket result;
                lock (ShareNetWork._lockerudp)
                {
                    result = this._udpSocket;
                }
                return result;
            }
            set
            {
                lock (ShareNetWork._lockerudp)
                {
                    this._udpSocket = value;
                }
            }
        }

        public Session(string hostName, int portNumber)
		{
			// A new session starts with ShareNetWork.vByteMessage cleared, under the lock that
			// also guards the TCP receive queue.
			lock (ShareNetWork._lockerrevicemessage)
			{
				ShareNetWork.vByteMessage = null;
			}
			this.ID = 0;
            this.lid = new List<int>();
            this.lack = new Dictionary<int, Ack>();
            this.lbytone = new Dictionary<int, int>();
            this.port = portNumber;
            this.host = hostName;
            // IPAddress.Parse accepts only a numeric address. A host name throws FormatException
            // out of the constructor.
            this.tcpremoteEndPoint = new IPEndPoint(IPAddress.Parse(hostName), portNumber);
            this.itsMessenger = new Messenger();
		}

        public void ConnectTCP(bool replay)
        {
            try
            {
                // Each call builds a fresh socket and replaces the property, so a reconnect never
                // reuses the closed socket.
                this.TCPSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                SocketAsyncEventArgs socketAsyncEventArgs = new SocketAsyncEventArgs();
                socketAsyncEventArgs.RemoteEndPoint = tcpremoteEndPoint;
                EventHandler<SocketAsyncEventArgs> connected = delegate (object s, SocketAsyncEventArgs e)
                {
                    if (e.SocketError == SocketError.Success)
                    {
                        // Receives the response from the remote host
                        ShareNetWork.isConnect = true;
                        ShareNetWork.disconnect = false;
                        // isConnect is already true here, so sendMessageTCP may send as soon as
                        // the connection is up.
                        this.ReceiveTCP();
                        myDebug.mDebug(1, " *****************connect tcp thanh cong ");

                    }
                    else
                    {
						myDebug.mDebug(1, " *****************tcp ket noi loi1 !!!!!!!!! ");
                        // The socket that failed to connect is closed; the field keeps it until
                        // setnullTCP, so no reconnect starts before then.
                        ((Socket)s).Close();
                        ShareNetWork.isConnect = false;
						ShareNetWork.disconnect = true;
                    }
                };
                socketAsyncEventArgs.Completed += connected;
                // A connect that completes at once raises no Completed.
                if (!this.TCPSocket.ConnectAsync(socketAsyncEventArgs))
                {
                    connected(this.TCPSocket, socketAsyncEventArgs);
                }
            }
            catch
            (Exception ex)
            {
				// Exceptions from socket creation or ConnectAsync leave the same flags as a failed
				// connect, and no receive loop starts.
				myDebug.mDebug(1, " *****************e !!!!!!!!! "+ex.ToString());
                ShareNetWork.isConnect = false;
				ShareNetWork.disconnect = true;
            }
        }

        /// <summary>
        /// Posts one receive. Its handler queues the data and calls ReceiveTCP again, so the loop
        /// lasts until an error or an empty read. _lockertcp is held while posting, so CloseTCP
        /// cannot null the socket between the null check and ReceiveAsync.
        /// </summary>
        private void ReceiveTCP()
		{
			try
			{
				lock (ShareNetWork._lockertcp)
				{
					if (this.TCPSocket != null)
					{
						SocketAsyncEventArgs socketAsyncEventArgs = new SocketAsyncEventArgs();
						socketAsyncEventArgs.RemoteEndPoint = this.TCPSocket.RemoteEndPoint;
						// A new buffer of MAX_BUFFER_SIZE bytes per receive. TCP keeps no message boundaries, so
						// one queued chunk may hold part of a frame or several frames.
						socketAsyncEventArgs.SetBuffer(new byte[MAX_BUFFER_SIZE], 0, MAX_BUFFER_SIZE);
						EventHandler<SocketAsyncEventArgs> received =
							delegate(object s, SocketAsyncEventArgs e)
							{

							// An empty read is the server closing the connection: it is handled
							// as an error.
							if (e.SocketError == SocketError.Success && e.BytesTransferred > 0)
							{
								initmessage(e.Buffer, e.BytesTransferred);
							}
							else
							{
								myDebug.mDebug(1, " *****************e2222 !!!!!!!!! " + e.SocketError.ToString());
								// disconnect is false only while the link is meant to stay up. It
								// decides between reconnecting and letting the loop end.
								if (!ShareNetWork.disconnect)
								{
                                    myDebug.mDebug(1, " *****************goi lai tcp !!!!!!!!! ");
									ShareNetWork.isConnect = false;
									// Returning here ends this socket's receive loop; the new
									// connection starts its own. The failed socket is closed first.
									((Socket)s).Close();
									this.ConnectTCP(true);
									return;
								}
								else
								{
									myDebug.mDebug(1, " *****************ko goi lai tcp !!!!!!!!! ");
								}
							}
							// Runs after a successful read and also after an error with disconnect
							// set. If CloseTCP has already nulled TCPSocket, the null check in
							// ReceiveTCP ends the loop.
							this.ReceiveTCP();
							return;
							};
						socketAsyncEventArgs.Completed += received;
						// A receive that completes at once raises no Completed.
						if (!this.TCPSocket.ReceiveAsync(socketAsyncEventArgs))
						{
							received(this.TCPSocket, socketAsyncEventArgs);
						}
					}
				}
			}
			catch(Exception e)
			{
				myDebug.mDebug(1, " *****************e33333 !!!!!!!!! " + e.ToString());
			}
        }

        /// <summary>
        /// Every TCP frame carries ID -2, which gives ID bytes 255,255,255,254. TCP sends are never
        /// recorded in lack.
        /// </summary>
        public void sendMessageTCP(Message message)
        {
            message.setIDAck(-2);
                byte[] payload = null;
                try
                {
                    // Compresses the whole backing array from getData, its capacity rather than
                    // getLength bytes. The 3 is QuickLZ's level argument.
                    payload = QuickLZ.compress(message.getBuffer().getData(), 3);
                }
                catch (Exception)
                {
                    payload = null;
                }
                // Falls back to raw bytes when compression fails or makes the data larger; equal
                // size keeps the compressed form.
                if (payload == null || payload.Length > message.getBuffer().getData().Length)
                {
                    payload = message.getBuffer().getData();
                }
                else
                {
                    message.quicklz = 1;
                }
                byte[] idAck = message.getIDAack();
                int offset = 0;
                // An empty payload sends nothing.
                if (payload.Length > 0)
                {
                    int payloadLength = payload.Length;
                    // Example: 100 bytes that compress to 40 give quicklz 1 and a 50-byte frame.
                    // Byte 0 is the command, byte 1 the flag, bytes 2 to 5 the ID, bytes 6 to 9
                    // the length from myIO.int2Bytes, and bytes 10 to 49 the payload.
                    byte[] packet = new byte[10 + payloadLength];
                    packet[offset] = message.getCmd();
                    offset++;
                    packet[offset] = message.quicklz;
                    offset++;
                    for (int i = 0; i < 4; i++)
                    {
                        packet[offset] = idAck[i];
                        offset++;
                    }
                    byte[] lengthBytes = myIO.int2Bytes(payloadLength);
                    for (int j = 0; j < 4; j++)
                    {
                        packet[offset] = lengthBytes[j];
                        offset++;
                    }
                    for (int k = 0; k < payloadLength; k++)
                    {
                        packet[offset] = payload[k];
                        offset++;
                    }
                    // A frame sent while the socket still connects can hold that connect back
                    // (under Mono for seconds, or for good), so it is not sent.
                    if (this.TCPSocket != null && ShareNetWork.isConnect)
                    {
                        // A frame skipped because the socket is null or isConnect is false is
                        // dropped, and nothing retries it.
                        try
                        {
                            lock (ShareNetWork._lockertcp)
                            {
                                SocketAsyncEventArgs socketAsyncEventArgs = new SocketAsyncEventArgs();
                                socketAsyncEventArgs.RemoteEndPoint = this.TCPSocket.RemoteEndPoint;
                                socketAsyncEventArgs.UserToken = null;
                                socketAsyncEventArgs.SetBuffer(packet, 0, packet.Length);
                                // The return value and completion of SendAsync are ignored, so a
                                // send error shows up only if this call throws.
                                this.TCPSocket.SendAsync(socketAsyncEventArgs);
                            }
                        }
                        catch (Exception e)
                        {
							// A throwing send marks the link down with disconnect set, so nothing
							// reconnects from here.
							ShareNetWork.isConnect = false;
							ShareNetWork.disconnect = true;
							myDebug.mDebug(1, " *****************e4444 !!!!!!!!! " + e.ToString());
                        }
                    }
                }
        }

        public void CloseTCP()
		{
			lock (ShareNetWork._lockertcp)
			{
				// Both flags are set before Close, so the pending receive that fails when the
				// socket closes sees disconnect and does not reconnect.
				ShareNetWork.isConnect = false;
				ShareNetWork.disconnect = true;
				if (this.TCPSocket != null)
				{
					this.TCPSocket.Close();
					this.TCPSocket = null;
				}
			}
        }

        /// <summary>
        /// Copies only the len received bytes into a new array before queueing, which trims the
        /// full-size receive buffer.
        /// </summary>
        public void initmessage(byte[] b, int len)
        {
            lock (ShareNetWork._lockerrevicemessage)
            {
                byte[] tmp = new byte[len];
                Buffer.BlockCopy(b, 0, tmp, 0, len);
                ShareNetWork.dulieuthotcpqueue.Add(new Dulieutho(tmp));
            }
        }

        /// <summary>
        /// Closes UDP first, and CloseUDP also clears the shared isConnect. Afterwards both
        /// disconnect flags are true, so ConnectTCP and ConnectUDP must be called again to resume.
        /// </summary>
        public void setnullTCP()
        {
            myDebug.mDebug(1,"***************************setnull*********************************");
            
            this.CloseUDP();
            this.CloseTCP();
            ShareNetWork.disconnect = true;
            ShareNetWork.disconnectudp = true;
            ShareNetWork.resetpck();
        }

        /// <summary>
        /// Like initmessage, but it adds one entry per datagram to the UDP queue under its own
        /// lock.
        /// </summary>
        public void initmessageUDP(byte[] b, int len)
        {
            lock (ShareNetWork._lockerrevicemessageudp)
            {
                byte[] tmp = new byte[len];
                Buffer.BlockCopy(b, 0, tmp, 0, len);
                ShareNetWork.dulieuthoqueue.Add(new Dulieutho(tmp));
            }
        }

        public void setnullUDP()
        {

            // Tears down both sockets, not only UDP.
            this.setnullTCP();
        }

        /// <summary>
        /// Unlike RefreshCloseUDP, it clears the shared isConnect flag, which stops sendMessageTCP
        /// from sending. It leaves disconnectudp unchanged.
        /// </summary>
        public void CloseUDP()
        {
            lock (ShareNetWork._lockerudp)
            {
                ShareNetWork.isConnect = false;
                if (this.UDPSocket != null)
                {
                    this.UDPSocket.Close();
                    this.UDPSocket = null;
                }
            }
        }

        public void ConnectUDP()
        {
            try
            {
                this.UDPSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                SocketAsyncEventArgs socketAsyncEventArgs = new SocketAsyncEventArgs();
                // Connecting a UDP socket sends nothing. It fixes the default peer.
                socketAsyncEventArgs.RemoteEndPoint = new IPEndPoint(IPAddress.Parse(host), port);
                EventHandler<SocketAsyncEventArgs> connected =
                    delegate(object s, SocketAsyncEventArgs e)
                    {
                        if (e.SocketError == SocketError.Success)
                        {
                            // disconnectudp becomes false only when the connect succeeds. Every
                            // failure path here sets it true.
                            ShareNetWork.disconnectudp = false;
                            this.ReceiveUDP(port);
                        }
                        else
                        {
                            ShareNetWork.disconnectudp = true;
                        }
                        return;
                    };
                socketAsyncEventArgs.Completed += connected;
                // A UDP connect can complete at once (Mono's always does), and then no Completed
                // is raised.
                if (!this.UDPSocket.ConnectAsync(socketAsyncEventArgs))
                {
                    connected(this.UDPSocket, socketAsyncEventArgs);
                }
            }
            catch 
            {
                ShareNetWork.disconnectudp = true;
            }
        }

        /// <summary>
        /// Closes only the UDP socket and touches no flag, so TCP state is kept. RefreshConnectUDP
        /// reopens it.
        /// </summary>
        public void RefreshCloseUDP()
        {
            lock (ShareNetWork._lockerudp)
            {
                if (this.UDPSocket != null)
                {
					myDebug.mDebug(1, "closeudp");
                    this.UDPSocket.Close();
                    this.UDPSocket = null;
                }
            }
        }
        public void RefreshConnectUDP()
        {
            // _lockerudp is held across socket creation and connect, so a concurrent
            // RefreshCloseUDP waits. Success and failure both leave disconnectudp as it was, and a
            // failure is swallowed.
            lock (ShareNetWork._lockerudp)
            {
                try
                {
					myDebug.mDebug(1, "reconudp");
                    this.UDPSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    SocketAsyncEventArgs socketAsyncEventArgs = new SocketAsyncEventArgs();
                    socketAsyncEventArgs.RemoteEndPoint = new IPEndPoint(IPAddress.Parse(host), port);
                    EventHandler<SocketAsyncEventArgs> connected =
                        delegate(object s, SocketAsyncEventArgs e)
                        {
                            if (e.SocketError == SocketError.Success)
                            {
                                myDebug.mDebug(1, "ketnoilaiudpthanhcong");
                                this.ReceiveUDP(port);
                            }
                            return;
                        };
                    socketAsyncEventArgs.Completed += connected;
                    // As in ConnectUDP: a connect that completes at once raises no Completed.
                    if (!this.UDPSocket.ConnectAsync(socketAsyncEventArgs))
                    {
                        connected(this.UDPSocket, socketAsyncEventArgs);
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// One args object serves the whole loop. The loop ends on an error other than TryAgain or
        /// IOPending, or when UDPSocket is null after a close, and only a new connect starts
        /// another.
        /// </summary>
        private void ReceiveUDP(int port)
        {
            try
            {
				
				myDebug.mDebug(1, "batdaunhanudp");
                SocketAsyncEventArgs socketAsyncEventArgs = new SocketAsyncEventArgs();
                // ReceiveFromAsync requires a RemoteEndPoint. Any with port 0 accepts any sender,
                // and the completed receive replaces it with the actual source.
                socketAsyncEventArgs.RemoteEndPoint = (new IPEndPoint(IPAddress.Any, 0));
                socketAsyncEventArgs.SetBuffer(new byte[MAX_BUFFER_SIZE_UDP], 0, MAX_BUFFER_SIZE_UDP);
                EventHandler<SocketAsyncEventArgs> received = null;
                received = delegate(object s, SocketAsyncEventArgs e)
                {
                    try
                    {
                        if (e.SocketError == SocketError.Success)
                        {
                            if (this.UDPSocket != null)
                            {
                                this.initmessageUDP(e.Buffer, e.BytesTransferred);
                                // The same args object and buffer are reused. initmessageUDP
                                // copies the datagram before the next receive can overwrite it.
                                // A receive that completes at once raises no Completed.
                                if (!this.UDPSocket.ReceiveFromAsync(socketAsyncEventArgs))
                                {
                                    received(this.UDPSocket, socketAsyncEventArgs);
                                }
                            }
                        }
                        else
                        if (e.SocketError == SocketError.TryAgain || e.SocketError == SocketError.IOPending)
                        {
                            if (this.UDPSocket != null && !this.UDPSocket.ReceiveFromAsync(socketAsyncEventArgs))
                            {
                                received(this.UDPSocket, socketAsyncEventArgs);
                            }
                        }
                    }
                    catch
                    {
						myDebug.mDebug(1, "loinhanudp1");
                    }
                    return;
                };
                socketAsyncEventArgs.Completed += received;
                if (this.UDPSocket != null && !this.UDPSocket.ReceiveFromAsync(socketAsyncEventArgs))
                {
                    received(this.UDPSocket, socketAsyncEventArgs);
                }

            }

            catch
            {
                myDebug.mDebug(1, "loinhanudp2");
            }
        }

        /// <summary>
        /// With ack 1 the message takes the next ID: with ID at 5, the message gets 5 and ID
        /// becomes 6. With ack 0 it gets -1. Any other ack keeps the message's current ID bytes, so
        /// setIDAck must already have run or the header loop throws on a null array.
        /// </summary>
        public void sendMessageUDP(Message message, int ack)
        {

            if (ack == 1)
            {
                message.setIDAck(ID++);
            }
            else if (ack == 0)
            {
                message.setIDAck(-1);
            }

            // Negative IDs are not tracked. A message already in lack keeps its first entry and
            // time, so a resend with the same ID does not reset it.
            if ((!this.lack.ContainsKey(message.ID))&&(message.ID >=0))
              {
                  this.lack.Add(message.ID, new Ack(message, DateTime.Now, message.ID));
              }

            byte[] payload = null;
            try
            {
                payload = QuickLZ.compress(message.getBuffer().getData(), 3);
            }
            catch (Exception)
            {
                payload = null;
            }
            if (payload == null || payload.Length > message.getBuffer().getData().Length)
            {
                payload = message.getBuffer().getData();
            }
            else
            {
                message.quicklz = 1;
            }
            byte[] idAck = message.getIDAack();
            int offset = 0;
            if (payload.Length > 0)
            {
                int payloadLength = payload.Length;
                // Same 10-byte header layout as sendMessageTCP.
                byte[] packet = new byte[10 + payloadLength];
                packet[offset] = message.getCmd();
                offset++;
                packet[offset] = message.quicklz;
                offset++;
                for (int i = 0; i < 4; i++)
                {
                    packet[offset] = idAck[i];
                    offset++;
                }
                byte[] lengthBytes = myIO.int2Bytes(payloadLength);
                for (int j = 0; j < 4; j++)
                {
                    packet[offset] = lengthBytes[j];
                    offset++;
                }
                for (int k = 0; k < payloadLength; k++)
                {
                    packet[offset] = payload[k];
                    offset++;
                }
                if (this.UDPSocket != null)
                {
                    try
                    {
                        SocketAsyncEventArgs socketAsyncEventArgs = new SocketAsyncEventArgs();
                        // The peer given to ConnectAsync; Mono does not keep it in RemoteEndPoint.
                        socketAsyncEventArgs.RemoteEndPoint = new IPEndPoint(IPAddress.Parse(host), port);
                        socketAsyncEventArgs.Completed += delegate(object s, SocketAsyncEventArgs e)
                        {
                            if (e.SocketError == SocketError.Success)
                            {


                            }
                            return;
                        };
                        socketAsyncEventArgs.SetBuffer(packet, 0, packet.Length);
                        // The send result is not checked, and the Completed handler acts on
                        // neither outcome.
                        this.UDPSocket.SendToAsync(socketAsyncEventArgs);
                    }
                    catch (Exception e)
                    {
						myDebug.mDebug(1, "loiguiudp e6 "+e.ToString());
                    }
                }
            }
        }
	}
}
