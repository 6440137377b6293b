using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TcpClientServer
{
    class CTcpClient : IDisposable     // Client Class
    {
        public const int RECV_BUFFER_LEN = 4096;

        #region Client Variables
        private TcpClient m_Client;
        private NetworkStream m_Strm;
        private Thread m_RecvThread;

        private byte[] m_DataBuff;

        private bool m_bRun;
        private int m_nId;
        private bool m_bOpen;
        #endregion

        #region Client Event
        public delegate void CloseCB();
        public delegate void ReceiveCB(byte[] data, int len);
        public delegate void ErrorCB(int err, string msg);

        /// <summary>
        /// Each event starts with an empty handler, so raising it never needs a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event CloseCB CloseCallback = delegate () { };
        public event ReceiveCB ReceiveCallback = delegate (byte[] buffer, int len) { };
        public event ErrorCB ErrorCallback = delegate (int err, string msg) { };
        #endregion

        #region Constructor/Destructor
        public CTcpClient()
        {
            m_Client = null;
            m_Strm = null;
            m_RecvThread = null;
            m_DataBuff = null;
            m_bRun = false;
            m_nId = this.GetHashCode();
            m_bOpen = false;
        }
        ~CTcpClient()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            m_DataBuff = null;
            m_Client = null;
        }
        #endregion Constructor/Destructor

        public int GetId()
        {
            return m_nId;
        }

        #region Function Collection for objs operation
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            CTcpClient p = (CTcpClient)obj;
            if (p.m_nId != m_nId)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        /// <summary>
        /// Connects to the first IPv4 address the name resolves to, then starts the receive thread.
        /// Error codes are 0x01 for buffer allocation, 0x02 for resolve or connect and 0x03 for
        /// thread start. A name with no IPv4 address returns false without raising ErrorCallback.
        /// </summary>
        public bool Open(string addr, int port)
        {
            try
            {
                m_DataBuff = new byte[RECV_BUFFER_LEN];
            }
            catch (Exception ex)
            {
                ErrorCallback(0x01, ex.Message);
                return false;
            }

            try
            {
                // Resolve DNS
                IPAddress[] ips = Dns.GetHostAddresses(addr);
                IPAddress ipAddr = null;

                foreach (IPAddress ip in ips)
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ipAddr = ip;
                        break;  // Get first address of IPv4
                    }
                }
                if (ipAddr == null)
                    return false;

                m_Client = new TcpClient();     // Create Client
                m_Client.Connect(ipAddr, port);     // TcpConnect
                m_Strm = m_Client.GetStream();      // create stream
            }
            catch (Exception ex)
            {
                if (m_Client != null)
                    Close();

                ErrorCallback(0x02, ex.Message);
                return false;
            }

            try
            {
                m_bRun = true;
                m_RecvThread = new Thread(new ThreadStart(RecvThread));     // Create receive thread
                m_RecvThread.Start();   // Start receive thread
            }
            catch (Exception ex)
            {
                Close();

                ErrorCallback(0x03, ex.Message);
                return false;
            }

            // The open flag is set only after the receive thread has started. Until then IsOpen
            // reports false.
            m_bOpen = true;
            return true;
        }
        
        public void Close()     // Close socket and receive thread
        {
            // A client that Open created but could not connect is closed too.
            if (m_bOpen == false && m_Client == null)
                return;
            
            // Closing the stream and socket before aborting makes a Read that is blocked on the
            // receive thread return or throw, which the receive loop treats as a close. Called on
            // the receive thread itself, from a close handler, it aborts nothing: that thread
            // ends by returning.
            if (m_bRun)
            {
                m_bRun = false;
                if (m_Strm != null)
                    m_Strm.Close();     // Close Stream
                if (m_Client != null)
                    m_Client.Close();   // Close Socket
                if (m_RecvThread != null && m_RecvThread != Thread.CurrentThread)
                    m_RecvThread.Abort();
            }
            if (m_Strm != null)
            {
                m_Strm.Close();
                m_Strm.Dispose();
                m_Strm = null;
            }
            if (m_Client != null)
            {
                m_Client.Close();
                m_Client.Dispose();
                m_Client = null;
            }
            m_RecvThread = null;
            m_DataBuff = null;

            m_bOpen = false;
        }

        // * Receive Thread Function(Infinite Loop)
        private void RecvThread()
        {
            while (m_bRun)
            {
                int readLen;

                try
                {
                    readLen = m_Strm.Read(m_DataBuff, 0, RECV_BUFFER_LEN);   // Receive data
                }
                catch (Exception)
                {
                    readLen = 0;
                }

                // Read returns 0 once the peer shuts down its side. An exception is treated the
                // same way, so any failure ends the loop and CloseCallback is raised once.
                if (readLen == 0)   // this means "socket is closed"
                {
                    break;  // socket is closed. (in this rule, no more event(callback) will be processed.)
                }

                // The same buffer is refilled by the next Read, so a handler that keeps the data
                // must copy the first len bytes before returning. This callback runs on the
                // receive thread, not the caller's.
                ReceiveCallback(m_DataBuff, readLen);
            }

            CloseCallback();
        }

        // * Send data to Server
        public bool Send(byte[] buffer, int len)
        {
            if (m_Strm != null)
            {
                try
                {
                    m_Strm.Write(buffer, 0, len);
                }
                catch (Exception ex)
                {
                    ErrorCallback(0x05, ex.Message);
                    return false;
                }
                return true;
            }

            return false;
        }

        public bool IsOpen()
        {
            return m_bOpen;
        }
    }
}
