/*
 * TCP client for the game server, reached through a lazily created singleton. StartConnect begins
 * an async connect. ConnectionCallback starts the receive loop and then either sends CG_HANDSHAKE
 * or raises SENDRECONNECT. TryReadMessage appends each received chunk to one of two swap buffers
 * and cuts it into frames. Each frame is a 2-byte big-endian total length, a 2-byte id and the
 * body, and it goes to ReceiveMessageHandler. That handler deals with ping, handshake and server
 * exceptions itself and routes other ids through GameMessageMapper. SendPackage frames outgoing
 * messages the same way and Send writes them synchronously. Failures and state changes are
 * reported as NotificationManager events named by the string constants.
 */
using Assets.Scripts.Core.Manager; using Assets.Scripts.Core.Utils; using Assets.Scripts.Game.Config.App; using Assets.Scripts.Game.Moudles.Login; using System; using System.Net.Sockets;


namespace Assets.Scripts.Game.Net
{
    

    public class GameConnection
    {
        /// <summary>
        /// In this class, CONNECTED is set after the connect completes, INSERVICE after
        /// GC_HANDSHAKE, and DISCONNECTED by Close or by a drop seen on a ping tick.
        /// </summary>
        public enum NetConnectionStatus : int
        {
            NONE = 0,
            CONNECTING = 1,
            CONNECTED = 2,
            INSERVICE = 3,
            DISCONNECTING = 4,
            DISCONNECTED = 5
        }

        /// <summary>
        /// Ping interval, unit milliseconds
        /// </summary>
        private const int PingIntervalTime = 50000;

        private const int PingDelayCountMax = 5;

        public  const string TRACE_MSG = "_TRACE_MSG";//Debug Message

        public const string DISCONNECTED = "_DISCONNECTED";//Disconnect link

        public const string CONNECTEDSTATUS = "CONNECTEDSTATUS";//Connection status changes

        public const string RECONNECT = "RECONNECT";//Need reconnect

        public const string SENDRECONNECT = "SENDRECONNECT"; //Sending trigger reconnection

        public const string PINGSTATUS = "PINGSTATUS"; //Ping status change

        public const string STARTRECONNECT = "STARTRECONNECT";//Start reconnect

        /// <summary>
        /// Write operation Timeout, unit milliseconds
        /// </summary>
        private const int Timeout = 600;

        /// <summary>
        /// Read operation Timeout, unit milliseconds
        /// </summary>
        private const int RevTimeout = 600;

        /// <summary>
        /// Size of the receive array and of the socket's receive buffer, so one receive delivers at
        /// most this many bytes.
        /// </summary>
        public const int MaxLength = 102400;

        public static GameConnection sInstance;

        private System.Threading.Timer pingTimer;
        private double lastPingTime; 
        public static int PingValue; 
        private bool lastConnectStatus;

        /// <summary>
        /// Pings sent since the last GC_PING reply. OnPongTick resets it, and going past 5 raises
        /// DISCONNECTED with PING_TIMEOUT.
        /// </summary>
        public static int PingDelayCount; 

        /// <summary>
        /// Connect to server object
        /// </summary>
        public System.Net.Sockets.Socket socket;

        /// <summary>
        /// Connection status
        /// </summary>
        public NetConnectionStatus Status;

        /// <summary>
        /// Terminal IP and Address
        /// </summary>
        public System.Net.EndPoint EndPoint;

        /// <summary>
        /// The static size is initialized before any instance exists, so each swap buffer starts
        /// with 4096 &lt;&lt; 4 = 65536 bytes.
        /// </summary>
        private ByteArray swap0 = new ByteArray(size << 4);

        private ByteArray swap1 = new ByteArray(size << 4);

        private static int size = 4096;

        /// <summary>
        /// Holds one received chunk, which is copied into a swap buffer before parsing.
        /// </summary>
        private readonly byte[] byteBuffers = new byte[MaxLength];
 
        private static int byteBufferLen;

        /// <summary>
        /// During parsing, the offset where the next frame starts. It is set to 0 after each chunk.
        /// </summary>
        private static int readPos = 0;
        
        /// <summary>
        /// When false, receive and send failures close the connection with a DISCONNECTED notice
        /// instead of raising RECONNECT.
        /// </summary>
        private static bool canReConnect = true;

        /// <summary>
        /// Remembered from the last StartConnect so ConnectionCallback can choose between the
        /// reconnect notice and a fresh handshake.
        /// </summary>
        private bool reConnect;


        public static GameConnection Singleton
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new GameConnection();
                }
                return sInstance;

            }
        }

       
        /// <summary>
        /// Open Ping timer
        /// </summary>
        public void OpenPingTimer()
        {
            // The first tick comes after 1 ms, then every 50 seconds.
            pingTimer = new System.Threading.Timer(new System.Threading.TimerCallback(OnPingTick), null, 1, PingIntervalTime);
        }
        /// <summary>
        /// Stop Ping timer
        /// </summary>
        public void ClosePingTimer()
        {
            // Disposes the timer but keeps the reference in the field.
            if (pingTimer != null)
            {
                pingTimer.Dispose();
            }
        }
        /// <summary>
        /// Ping action
        /// </summary>
        /// <param name="o"></param>
        void OnPingTick(object o)
        {
            // Sends CG_PING carrying client seconds and records the send time in milliseconds.
            // With no replies, the sixth tick (about 250 seconds after the first) pushes the count
            // past 5, raises PING_TIMEOUT and restarts the count.
            if (socket != null)
            {
                if (socket.Connected)
                {
                    lastPingTime = AppManager.ClientTimeMSec;
                    MsgBuffer bodyBuffer = new MsgBuffer();
                    bodyBuffer.Body.WriteInt(AppManager.ClientTimeSec);
                    SendPackage(Message.MessageType.CG_PING, bodyBuffer);
                    PingDelayCount++;
                    if (PingDelayCount > 5)
                    {
                        NotificationManager.Instance.Notify(GameConnection.DISCONNECTED, DisconnectReason.PING_TIMEOUT);
                        PingDelayCount = 0;
                    }
                }
                else if (lastConnectStatus == true)
                {
                    // When the state changes from connected to disconnected, trigger the notice
                    Status = NetConnectionStatus.DISCONNECTED;
                    Logger.Log("Ping连接已关闭");
                    NotificationManager.Instance.Notify(GameConnection.DISCONNECTED, DisconnectReason.DISCONNECT);
                }
                // Stored so the next tick can see a connected-to-disconnected change.
                lastConnectStatus = socket.Connected;
            }

        }
        /// <summary>
        /// Round trip is the current milliseconds minus the last send time. For example, a ping
        /// sent at 10000 and answered at 11800 gives 1800, which is over 1500 and raises
        /// PINGSTATUS.
        /// </summary>
        private void OnPongTick()
        {
            PingDelayCount = 0;
            PingValue = ( int )( AppManager.ClientTimeMSec - lastPingTime );
            int pingAlertValue = 1500;
            if (PingValue > pingAlertValue)
            {
                NotificationManager.Instance.Notify(GameConnection.PINGSTATUS);
            }
        }

        /// <summary>
        /// Connect to server
        /// </summary>
        /// <param name="endPoint"></param>
        public void StartConnect( System.Net.IPEndPoint endPoint, bool reConnect = false )
        {
            this.reConnect = reConnect;
            // On a reconnect the old socket is not closed first, but its partial frame is dropped.
            if (socket != null && !reConnect)
                Close(false);
            swap0.Clear();
            swap1.Clear();
            Logger.Log("[StartConnect]" + endPoint);
            // Uses an IPv4 TCP socket. NoDelay sends small frames without Nagle batching, and the
            // 600 ms SendTimeout applies to the blocking Send.
            socket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork,
                                                    SocketType.Stream,
                                                    ProtocolType.Tcp);
            socket.NoDelay = true;
            socket.SendTimeout = Timeout;

            socket.BeginConnect(endPoint, new System.AsyncCallback(ConnectionCallback), socket);

            socket.ReceiveBufferSize = MaxLength;

        }
        /// <summary>
        /// Establish connection callback
        /// </summary>
        /// <param name="ar"></param>
        private void ConnectionCallback( System.IAsyncResult ar )
        {
            try
            {
                // EndConnect throws when the connect failed. Only a SocketException raises
                // CONNECTEDSTATUS with the error text, and every failure closes without a
                // DISCONNECTED notice.
                socket.EndConnect(ar);     
                BeginReceive(ar);   
                
                Status = NetConnectionStatus.CONNECTED;
                // A reconnect leaves the server-side restore to the SENDRECONNECT listener; a
                // fresh link sends the handshake and waits for GC_HANDSHAKE to reach INSERVICE.
                if (canReConnect && reConnect)
                {
                    NotificationManager.Instance.Notify(SENDRECONNECT);

                }
                else
                {
                    //Establish a handshake information
                    MsgBuffer msgBuffer = new MsgBuffer();
                    msgBuffer.Body.WriteUTF("CG_HANDSHAKE");
                    SendPackage(Message.MessageType.CG_HANDSHAKE, msgBuffer);
                }
            }
            catch (Exception e)
            {
                if (e.GetType() == typeof(System.Net.Sockets.SocketException))
                {
                    Logger.Log("[NET] CONN FAIL" + e.ToString());
                    NotificationManager.Instance.Notify(GameConnection.CONNECTEDSTATUS, e.ToString());
                }
                Logger.Log("ConnectionCallback" + e.Message);
                Close(false);
             }
        }

        /// <summary>
        /// The socket is passed as the async state so TryReadMessage can ignore completions from a
        /// socket that has since been replaced. The ar argument is not used.
        /// </summary>
        private void BeginReceive( System.IAsyncResult ar )
        {
            try
            {
                socket.BeginReceive(byteBuffers, 0, MaxLength, SocketFlags.None, new AsyncCallback(TryReadMessage), socket);

            }
            catch (System.Exception e)
            {
                TryReconnect(1, "[NET] BeginReceive连接已关闭:" + e.Message);
            }
        }

        /// <summary>
        /// Raises RECONNECT with the message when reconnects are allowed. Otherwise it closes and
        /// raises DISCONNECTED.
        /// </summary>
        private void TryReconnect( short type, string message )
        {
            if (canReConnect)
            {
                NotificationManager.Instance.Notify(RECONNECT, message);
            }
            else
            {
                Close(true);
            }

        }

        /// <summary>
        /// End the connection
        /// </summary>
        /// <param name="isPatchMsg"></param>
        public void Close(  bool isPatchMsg = true)
        {
            try
            {  
                Logger.Log("[NET] CLOSE:" + isPatchMsg);

                Status = NetConnectionStatus.DISCONNECTED;
                if (isPatchMsg) NotificationManager.Instance.Notify(GameConnection.DISCONNECTED, DisconnectReason.DISCONNECT);

                if (socket == null)
                {
                    return;
                }

                if (socket.Connected)
                {
                    socket.Shutdown(SocketShutdown.Receive);
                    socket.Close(0);
                }
                else
                    socket.Close();
                swap0.Clear();
                swap1.Clear();
                ClosePingTimer();

            }
            catch (Exception e)
            {
                Logger.Log("[NET] CLOSE FAIL" + e.ToString());
            }
        }

        /// <summary>
        /// Online status
        /// </summary>
        /// <returns></returns>
        public bool Connected()
        {
            return socket != null && socket.Connected;
        }

        /// <summary>
        /// A completion from a closed or stale socket returns silently, which also ends the receive
        /// loop. Zero bytes received means the peer closed the connection.
        /// </summary>
        private void TryReadMessage( System.IAsyncResult ar )
        {
            if (socket == null || !socket.Connected || ar.AsyncState != socket)
            {
                return;
            }
            try
            {
                byteBufferLen = socket.EndReceive(ar);
                if (byteBufferLen < 1)
                {
                    TryReconnect(2, "[NET] TryReadMessage byteBufferLen:" + byteBufferLen);
                    return;
                }
    
            }
            catch (Exception e)
            {
                TryReconnect(3, "[NET] TryReadMessage FAIL" + e.ToString());
                return;
            }

            // buffer1 is whichever swap buffer holds bytes left over from the previous chunk,
            // preferring swap1. buffer2 is the spare.
            ByteArray buffer1, buffer2;
            if (swap1.Length() > 0)
            {
                buffer1 = swap1;
                buffer2 = swap0;
            }
            else
            {
                buffer1 = swap0;
                buffer2 = swap1;
            }
            if (readPos != 0)
            {
                buffer1.SetReadPos(0);
                buffer2.SetWritePos(0);
                buffer2.WriteBytes(buffer1.GetRawBytes(), readPos, buffer1.Length()); 
                ByteArray tmp = buffer2;
                buffer2 = buffer1;
                buffer1 = tmp;
                buffer2.SetWritePos(0);
            }
            // The new chunk goes after any leftover partial frame, and parsing restarts from index
            // 0.
            buffer1.WriteBytes(byteBuffers, 0, byteBufferLen);
            buffer1.SetReadPos(0);

            // packLen counts the 4 header bytes plus the body. For example, header 00 0A 00 65
            // gives length 10, id 101 and a 6-byte body.
            while (buffer1.Available() >= 4)
            {
                int packLen = buffer1.ReadNormalUnsignedShort();

                // After the 2 length bytes are read, Available counts what follows. With packLen
                // 10 and only 5 bytes left, 8 > 5, so the cursor rewinds to the frame start and
                // waits for more data.
                if (packLen - 2 > buffer1.Available())
                {
                    buffer1.SetReadPos(buffer1.GetReadPos() - 2);
                    break;
                }
                int MsgId = buffer1.ReadNormalShort();
                // A length below 4 or an id of 0 or less is treated as corrupt, and everything
                // buffered, including later frames in this chunk, is dropped.
                if (packLen < 4 || MsgId <= 0 )
                {
                    Logger.Log("Message Error");
                    buffer1.Clear();
                    break;
                };
                // Start of the next frame. With the id read up to position 4 and packLen 10, this
                // is 4 + 6 = 10.
                readPos = buffer1.GetReadPos() + packLen - 4;
                buffer1.SetReadPos(buffer1.GetReadPos());
                byte[] body = buffer1.ReadBytes(packLen - 4); 
                // Handlers run synchronously on the receive callback, before the next frame is
                // parsed.
                this.ReceiveMessageHandler(MsgId, new MsgBuffer(body,MsgId));
                buffer1.SetReadPos(readPos);
            }

            // A trailing partial frame is copied to the start of buffer2 while buffer1's length is
            // zeroed. The swap1 length check then picks the right buffer on the next call.
            if (buffer1.Available() > 0)
            {
                buffer2.SetWritePos(0);
                buffer2.WriteBytes(buffer1.GetRawBytes(), buffer1.Position(), buffer1.Available());
            }
            readPos = 0;
            buffer1.SetWritePos(0);
            // The next receive starts only after the whole chunk is parsed, so chunks are handled
            // one at a time.
            this.BeginReceive(ar);

        }
        /// <summary>
        /// Process the received data
        /// </summary>
        /// <param name="msgId"></param>
        /// <param name="data"></param>
        private void ReceiveMessageHandler( int msgId, MsgBuffer data )
        {
            // Ping, handshake and exception notices are handled here; all other ids go to the registered
            // GameMessage.
            if (msgId < 1)
            {
                Logger.Log("[GC] msgId<0");
                return;
            }
            if (AppSetting.IsShowLog &&(msgId != Message.MessageType.GC_PING))
            {
                NotificationManager.Instance.Notify(GameConnection.TRACE_MSG ,  "◀<color=yellow>[GC]</color>" + msgId + " - " + GetMsgStr(msgId) + "(" + data.Body.Length() + ")");

            }
            switch (msgId)
            {
                case Message.MessageType.GC_PING:
                    OnPongTick();
                    break;
                // CONNECTEDSTATUS carries an empty string on success, while connect failures send
                // error text on the same event.
                case Message.MessageType.GC_HANDSHAKE:
                    this.Status = NetConnectionStatus.INSERVICE;
                    NotificationManager.Instance.Notify(CONNECTEDSTATUS, string.Empty);
                    break;
                case Message.MessageType.GC_NOTIFY_EXCEPTION:
                    Logger.Log("[GC]  GC_NOTIFY_EXCEPTION");
                    NotificationManager.Instance.Notify(DISCONNECTED, DisconnectReason.SERVER_EXCEPTION);
                    break;
                default:
                    // Ids with no registered GameMessage are logged and dropped.
                    GameMessage gmsg = GameMessageMapper.Singleton.GetGameMessage(msgId);
                    if (gmsg != null)
                    {
                        gmsg.InvokeCallback(msgId, data);
                    }
                    else
                    {
                        Logger.Log("GameMessage = CMD NOT FOUND:" + msgId);
                    }
                    break;
            }

        }

        /// <summary>
        /// Blocks the calling thread until the send finishes. A socket that is not connected raises
        /// DISCONNECTED and drops the message, and send exceptions, including the 600 ms timeout,
        /// go to TryReconnect.
        /// </summary>
        public void Send(int msgId, byte[] temps)
        {
            if (socket.Connected == false)
            {
                Logger.Log("连接已关闭");
                NotificationManager.Instance.Notify(DISCONNECTED, DisconnectReason.DISCONNECT);
                return;
            }
            if (AppSetting.IsShowLog && (msgId != Message.MessageType.CG_PING))
            {

                NotificationManager.Instance.Notify(GameConnection.TRACE_MSG, "▶<color=green>[CG]</color>" + msgId + " - " + GetMsgStr(msgId) + "(" + temps.Length + ")");

            }

            try
            {
                socket.Send(temps, 0, temps.Length, SocketFlags.None);
            }
            catch(Exception e)
            {
                TryReconnect(4, "[NET] Send Error:" + e.Message);
            }       
        }
        /// <summary>
        /// SendAsync callback
        /// </summary>
        /// <param name="ar"></param>
        private void SendCallback( System.IAsyncResult ar )
        {
            try
            {
                if (AppSetting.IsShowLog)
                {
                    NotificationManager.Instance.Notify(TRACE_MSG, "SendCallback");
                }
                if (socket != null) socket.EndSend(ar);
            }
            catch (System.Exception e)
            {

                NotificationManager.Instance.Notify(TRACE_MSG, "SendCallback Error:" + e.ToString());
                Close(true);
            }
        }

        /// <summary>
        /// Frames the body: the total length (body + 4) and the id are each written as two
        /// big-endian bytes. For example, a 4-byte body with id 7 gives 00 08 00 07 followed by the
        /// body. The length comes from Length but the bytes copied come from Available, so they
        /// agree only while the body's read cursor is at 0.
        /// </summary>
        public static void SendPackage(short msgId, MsgBuffer msgBody)
        {
            int bodyLength = msgBody.Body.Length();
            ByteArray temp = new ByteArray(bodyLength + 4);
            temp.WriteShort((bodyLength + 4));
            temp.WriteShort(msgId);
            if (bodyLength > 0)
            {
                temp.WriteByteBuffer(msgBody.Body);
            }
            byte[] bodyByte = temp.GetBytes();
            Singleton.Send(msgId, bodyByte);
        }

        /// <summary>
        /// Returns "NULL" for ids the mapper has no name for.
        /// </summary>
        private string GetMsgStr(int msgId )
        {
            return GameMessageMapper.Singleton.GetRegisterMsgName(msgId);
        }
    }
}
