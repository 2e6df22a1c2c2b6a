using UnityEngine;
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;

namespace ClientSocket
{
    /// <summary>
    /// 游戏服务器连接: frames = int32 LE length of what follows, byte cmd, byte scmd, body.
    /// Receives on its own thread; Update hands each whole message to MessageLogic.
    /// </summary>
    public class GameSocket : MonoBehaviour
    {
        private static GameSocket self;
        public static GameSocket Self
        {
            get { return self; }
        }
        private TcpClient client;
        private NetworkStream stream;
        private ConcurrentQueue<MessageDate> recvQueue = new ConcurrentQueue<MessageDate>();
        private volatile bool connected;
        private volatile string closeReason;
        private bool loginSent;

        void Awake()
        {
            self = this;
        }

        public void Connect(string host, int port)
        {
            Thread t = new Thread(() => Receive(host, port));
            t.IsBackground = true;
            t.Start();
        }

        //收消息线程
        private void Receive(string host, int port)
        {
            try
            {
                client = new TcpClient();
                client.NoDelay = true;
                client.Connect(host, port);
                stream = client.GetStream();
                connected = true;
                byte[] buf = new byte[4096];
                int len = 0;
                while (true)
                {
                    if (len == buf.Length)
                    {
                        Array.Resize(ref buf, buf.Length * 2);
                    }
                    int n = stream.Read(buf, len, buf.Length - len);
                    if (n <= 0)
                    {
                        break;
                    }
                    len += n;
                    int pos = 0;
                    while (len - pos >= 4)
                    {
                        int size = BinaryPrimitives.ReadInt32LittleEndian(buf.AsSpan(pos));
                        if (size < 2)
                        {
                            throw new InvalidOperationException("bad frame length " + size);
                        }
                        if (len - pos - 4 < size)
                        {
                            break;
                        }
                        recvQueue.Enqueue(new MessageDate(buf[pos + 4], buf[pos + 5], buf, pos + 6, size - 2));
                        pos += 4 + size;
                    }
                    Buffer.BlockCopy(buf, pos, buf, 0, len - pos);
                    len -= pos;
                }
                closeReason = "closed";
            }
            catch (Exception e)
            {
                closeReason = e.Message;
            }
            connected = false;
        }

        void Update()
        {
            if (connected && !loginSent)
            {
                loginSent = true;
                MessageLogic.SendLogin();
            }
            MessageDate msg;
            while (recvQueue.TryDequeue(out msg))
            {
                MessageLogic.OnMessage(msg);
            }
            if (closeReason != null)
            {
                Debug.Log("game server " + GameConfig.ServerHost + ":" + GameConfig.ServerPort + ": " + closeReason);
                closeReason = null;
            }
        }

        public void Send(MessageDate msg)
        {
            if (!connected)
            {
                return;
            }
            byte[] body = msg.Body;
            byte[] frame = new byte[6 + body.Length];
            BinaryPrimitives.WriteInt32LittleEndian(frame, 2 + body.Length);
            frame[4] = msg.MessageCmd;
            frame[5] = msg.MessageSCmd;
            body.CopyTo(frame, 6);
            try
            {
                stream.Write(frame, 0, frame.Length);
            }
            catch (Exception e)
            {
                closeReason = e.Message;
            }
        }

        void OnDestroy()
        {
            if (client != null)
            {
                client.Close();
            }
        }
    }
}
