/*
 * Listens for TCP connections on every IPv4 interface from a background thread and wraps each
 * accepted connection in a CSession that reads on its own thread. Session events are relayed to
 * the server's own events, tagged with the session's id, which is that session object's hash code.
 * The session list is shared by the listen thread, which adds to it, by session receive threads,
 * which remove from it through OnClose, and by callers looking up ids, so every access to it holds
 * its lock. A peer is listed and announced through ConnectCallback before its receive thread
 * starts. When its read returns zero or fails, the session raises its close, and OnClose reports
 * it, removes it from the list and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TcpClientServer
{
    class CTcpServer : IDisposable     // Server Class
    {
        #region Server Variables
        private TcpListener m_Listener;
        private Thread m_ListenThread;

        private bool m_bRunListen;
        private bool m_bOpen;
        /// <summary>
        /// Set from this object's hash code at construction and compared by Equals.
        /// </summary>
        private int m_nId;

        /// <summary>
        /// Live sessions in accept order; the same list object serves as the lock for all reads and
        /// changes.
        /// </summary>
        private List<CSession> m_lstSession;
        #endregion

        #region Server Event
        public delegate void ConnectCB(int id);
        public delegate void CloseCB(int id);
        public delegate void ReceiveCB(int id, byte[] buf, int len);
        public delegate void ErrorCB(int id, int err, string msg);

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event ConnectCB ConnectCallback = delegate (int id) { };
        public event CloseCB CloseCallback = delegate (int id) { };
        public event ReceiveCB ReceiveCallback = delegate (int id, byte[] buf, int len) { };
        public event ErrorCB ErrorCallback = delegate (int id, int err, string msg) { };
        #endregion

        #region Constructor/Destructor
        public CTcpServer()
        {
            m_Listener = null;
            m_lstSession = new List<CSession>();
            m_ListenThread = null;

            m_bRunListen = false;
            m_bOpen = false;
            m_nId = this.GetHashCode();
        }
        ~CTcpServer()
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
            m_Listener = null;
        }
        #endregion Constructor/Destructor

        public int GetId()
        {
            return m_nId;
        }

        #region Function Collection for objs operation
        /// <summary>
        /// Equality rests only on the id; because the id is the hash code and GetHashCode keeps the
        /// base value, equal servers also hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            CTcpServer p = (CTcpServer)obj;
            if (p.m_nId != m_nId)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Basic Opearation
        /// <summary>
        /// A second Open on an open server first closes the old listener and sessions. The port is
        /// not bound here: TcpListener's constructor only checks the port range (for example 70000
        /// fails with code 2 and false). Binding happens in Start on the listen thread, so an
        /// in-use port is reported there with id 0 and code 4 rather than as a false return.
        /// </summary>
        public bool Open(int port)      // open port for Listening
        {
            if (m_bOpen)
                Close();

            IPAddress addr = IPAddress.Any;

            try
            {
                m_Listener = new TcpListener(addr, port);
            }
            catch (Exception ex)
            {
                m_Listener = null;
                ErrorCallback(0x00, 0x02, ex.Message);
                return false;
            }

            // Set before the thread starts, so ListenThread finds it true on its first loop check.
            m_bRunListen = true;
            try
            {
                m_ListenThread = new Thread(new ThreadStart(ListenThread));
                m_ListenThread.Start();
            }
            catch (Exception ex)
            {
                m_Listener = null;
                ErrorCallback(0x00, 0x04, ex.Message);
            }

            m_bOpen = true;
            return true;
        }

        public void Close()     // Close a client and receive thread
        {
            if (m_bOpen == false)
                return;

            if (m_Listener != null)
            {
                // Cleared before Stop: Stop makes the blocked AcceptTcpClient throw, the loop then
                // finds the flag false and exits, and Join waits for that exit.
                m_bRunListen = false;

                if (m_ListenThread != null)
                {
                    m_Listener.Stop();
                    m_ListenThread.Join();
                }

                // The sessions are closed after the listen thread has ended, so no peer accepted
                // meanwhile is left listed.
                lock (m_lstSession)
                {
                    int cnt = m_lstSession.Count;

                    // Walking backwards keeps RemoveAt from shifting entries not yet visited.
                    for (int i = cnt - 1; i >= 0; i--)
                    {
                        m_lstSession[i].Stop();
                        m_lstSession[i].Dispose();
                        m_lstSession[i] = null;
                        m_lstSession.RemoveAt(i);
                    }
                }
            }

            m_bOpen = false;
        }
        // * Server listen thread(infinite loop)
        private void ListenThread()
        {
            try
            {
                m_Listener.Start();
            }
            catch (Exception ex)
            {
                ErrorCallback(0x00, 0x04, ex.Message);
                m_bRunListen = false;
                return;
            }

            while (m_bRunListen)
            {
                TcpClient client = null;

                // Blocks until a peer connects. Any exception, including the one Stop causes, is
                // treated as no client, and the loop re-checks the run flag.
                try
                {
                    client = m_Listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    client = null;
                }

                if (client != null)
                {
                    // Handlers are attached before Init, so an Init failure is already reported
                    // through OnError.
                    CSession p = new CSession(client);

                    p.ReceiveCallback += new CSession.ReceiveCB(OnReceive);
                    p.CloseCallback += new CSession.CloseCB(OnClose);
                    p.ErrorCallback += new CSession.ErrorCB(OnError);

                    p.Init();
                    // The session is listed before ConnectCallback and before Start. A connect
                    // handler can therefore already reach the id through Send or GetClientInfo,
                    // and no receive or close for that peer can arrive before its connect event.
                    lock (m_lstSession)
                        m_lstSession.Add(p);

                    ConnectCallback(p.GetId());

                    p.Start();
                }
            }
            m_bRunListen = false;
        }
        #endregion Basic Operation
        /// <summary>
        /// For a positive id, the session is looked up under the lock but written outside it, so a
        /// slow write does not hold up accepts or closes. It returns false when the id is not
        /// listed or the write fails.
        /// </summary>
        public bool Send(int id, byte[] buf, int len)
        {
            bool ret = false;

            // An id of zero or below sends to every session in turn on the caller's thread. Each
            // write finishes before the next peer's starts, and it is true when every write was.
            // The writes go to a copy of the list, so peers may come and go meanwhile.
            if (id <= 0)    // broad cast
            {
                CSession[] lst;
                lock (m_lstSession)
                    lst = m_lstSession.ToArray();
                int cnt = lst.Length;

                ret = true;
                for (int i = 0; i < cnt; i++)
                {
                    if (!lst[i].Send(buf, len))
                        ret = false;
                }
            }
            else
            {
                // A session removed after this lookup is still written to; its Send returns false
                // once End has cleared its stream.
                CSession p = null;
                lock (m_lstSession)
                {
                    int idx = GetSessionIdx(id);
                    if (idx >= 0)
                        p = m_lstSession[idx];
                }
                if (p != null)
                {
                    ret = p.Send(buf, len);
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns false with an empty address and port 0 for an unknown id. While the lock is
        /// held, OnClose and Close cannot remove the session. It returns true whenever the id is
        /// listed, whatever the session's own getter returned.
        /// </summary>
        public bool GetClientInfo(int id, out string addr, out int port)
        {
            lock (m_lstSession)
            {
                int idx = GetSessionIdx(id);
                if (idx < 0)
                {
                    addr = "";
                    port = 0;
                    return false;
                }

                m_lstSession[idx].GetClientInfo(out addr, out port);

                return true;
            }
        }

        public bool GetClientAddress(int id, out string ip_addr)
        {
            lock (m_lstSession)
            {
                int idx = GetSessionIdx(id);
                if (idx < 0)
                {
                    ip_addr = "";
                    return false;
                }

                m_lstSession[idx].GetClientAddress(out ip_addr);

                return true;
            }
        }

        public bool GetClientPort(int id, out int port)
        {
            lock (m_lstSession)
            {
                int idx = GetSessionIdx(id);
                if (idx < 0)
                {
                    port = 0;
                    return false;
                }

                m_lstSession[idx].GetClientPort(out port);

                return true;
            }
        }

        // * Callback Function
        private void OnReceive(int id, byte[] buffer, int len)
        {
            ReceiveCallback(id, buffer, len);
        }

        /// <summary>
        /// Runs on the session's receive thread when the peer's stream ends, or on the caller's
        /// thread from CloseClient. The user's close handler runs before removal, so it can still
        /// look up the peer's address. Disposing on the receive thread calls Stop there, which
        /// aborts nothing because it is the current thread.
        /// </summary>
        private void OnClose(int id)
        {
            CloseCallback(id);

            // Close or CloseClient may have removed the session already.
            CSession p = null;
            lock (m_lstSession)
            {
                int idx = GetSessionIdx(id);
                if (idx >= 0)
                {
                    p = m_lstSession[idx];
                    m_lstSession.RemoveAt(idx);
                }
            }
            if (p != null)
                p.Dispose();
        }

        private void OnError(int id, int err, string msg)
        {
            ErrorCallback(id, err, msg);
        }

        /// <summary>
        /// Linear scan that returns the first index whose id matches, or -1. Callers must hold the
        /// list lock, since the index is only valid while the list cannot change.
        /// </summary>
        private int GetSessionIdx(int id)
        {
            int cnt = m_lstSession.Count;
            int ret = -1;

            for(int i = 0; i < cnt; i++)
            {
                if(m_lstSession[i].GetId() == id)
                {
                    ret = i;
                    break;
                }
            }
            return ret;
        }

        public bool IsOpen()
        {
            return m_bOpen;
        }

        /// <summary>
        /// Does nothing for an unknown id. Otherwise the session's thread is stopped and its stream
        /// closed under the lock, then the close is reported and the session removed and disposed.
        /// </summary>
        public void CloseClient(int id)
        {
            lock (m_lstSession)
            {
                int idx = GetSessionIdx(id);
                if (idx < 0)
                    return;

                m_lstSession[idx].End();
            }
            // End aborts the receive thread before it can raise the close, so it is raised here.
            OnClose(id);
        }
    }

    /// <summary>
    /// Owns one accepted TcpClient. The call order is Init, then Start, which runs RecvThread; then
    /// Stop or End, then Dispose.
    /// </summary>
    class CSession : IDisposable
    {
        public const int RECV_BUFFER_LEN = 4096;

        TcpClient m_Client;
        int m_nId;
        NetworkStream m_Strm;
        Thread m_RecvThread;

        /// <summary>
        /// One buffer is reused for every read. ReceiveCallback receives this same array, so its
        /// bytes hold only until the callback returns and the next Read overwrites them.
        /// </summary>
        byte[] m_Buffer;

        bool m_bRun;

        #region Client Event
        public delegate void CloseCB(int id);
        public delegate void ReceiveCB(int id, byte[] data, int len);
        public delegate void ErrorCB(int id, int err, string msg);

        public event ReceiveCB ReceiveCallback = delegate (int id, byte[] buf, int len) { };
        public event CloseCB CloseCallback = delegate (int id) { };
        public event ErrorCB ErrorCallback = delegate (int id, int err, string msg) { };
        #endregion

        public CSession(TcpClient client)
        {
            m_bRun = false;
            m_Strm = null;
            m_Buffer = null;
            m_RecvThread = null;

            m_Client = client;
            m_nId = this.GetHashCode();
        }
        ~CSession()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only an explicit Dispose stops the receive thread; the finalizer path only closes and
        /// releases the TcpClient.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Stop();
            }
            if (m_Client != null)
            {
                m_Client.Close();
                m_Client.Dispose();
                m_Client = null;
            }
        }

        public int GetId()
        {
            return m_nId;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            CSession p = (CSession)obj;
            if (p.m_nId != m_nId)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Must run before Start. It allocates the 4096-byte buffer and takes the stream that
        /// RecvThread and Send use. On failure it reports code 1 or 2 and returns false.
        /// </summary>
        public bool Init()
        {
            try
            {
                m_Buffer = new byte[RECV_BUFFER_LEN];
            }
            catch (Exception ex)
            {
                m_Buffer = null;
                ErrorCallback(m_nId, 0x01, ex.Message);
                return false;
            }

            try
            {
                m_Strm = m_Client.GetStream();
            }
            catch (Exception ex)
            {
                m_Buffer = null;
                ErrorCallback(m_nId, 0x02, ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stops the receive thread and then closes the stream. After that, Send returns false
        /// without raising an error; the TcpClient itself stays until Dispose.
        /// </summary>
        public void End()
        {
            Stop();

            if (m_Strm != null)
            {
                m_Strm.Close();
                m_Strm.Dispose();
                m_Strm = null;
            }
        }

        public bool Start()
        {
            // First, call CSession::Init
            try
            {
                // Set before the thread starts, so RecvThread's loop condition holds on entry.
                m_bRun = true;
                m_RecvThread = new Thread(new ThreadStart(RecvThread));
                m_RecvThread.Start();
            }
            catch (Exception ex)
            {
                // If the thread cannot be created or started, the stream and buffer are dropped
                // and code 3 is reported.
                m_Buffer = null;
                m_Strm.Dispose();
                m_Strm = null;
                ErrorCallback(m_nId, 0x03, ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Aborts the receive thread without closing the stream. Because m_RecvThread is cleared, a
        /// second call only resets the flag. Called on the receive thread itself, it aborts
        /// nothing: that thread ends by returning.
        /// </summary>
        public void Stop()
        {
            m_bRun = false;

            if (m_RecvThread != null)
            {
                if (m_RecvThread != Thread.CurrentThread)
                    m_RecvThread.Abort();
                m_RecvThread = null;
            }
        }
        /// <summary>
        /// Reads the peer's endpoint from the socket. Once Dispose has cleared m_Client, it gives
        /// an empty address, port 0 and false.
        /// </summary>
        public bool GetClientInfo(out string ip_addr, out int port)
        {
            IPEndPoint clientEP = null;

            if (m_Client != null)
            {
                clientEP = (IPEndPoint)m_Client.Client.RemoteEndPoint;     // get client address
                ip_addr = clientEP.Address.ToString();
                port = clientEP.Port;           // Get port
                return true;
            }
            else
            {
                ip_addr = "";
                port = 0;
            }

            return false;
        }

        public bool GetClientAddress(out string ip_addr)
        {
            IPEndPoint clientEP = null;

            if (m_Client != null)
            {
                clientEP = (IPEndPoint)m_Client.Client.RemoteEndPoint;     // get client address
                ip_addr = clientEP.Address.ToString();
                return true;
            }
            else
            {
                ip_addr = "";
            }

            return false;
        }

        public bool GetClientPort(out int port)
        {
            IPEndPoint clientEP = null;

            if (m_Client != null)
            {
                clientEP = (IPEndPoint)m_Client.Client.RemoteEndPoint;     // get client address
                port = clientEP.Port;           // Get port
                return true;
            }
            else
            {
                port = 0;
            }

            return false;
        }

        /// <summary>
        /// A zero-byte read, meaning the peer closed, or any read exception, such as the stream
        /// being closed by End, ends the loop and raises the close exactly once. An abort from Stop
        /// ends the thread without reaching the close.
        /// </summary>
        private void RecvThread()
        {
            while (m_bRun)
            {
                int readLen;

                try
                {
                    readLen = m_Strm.Read(m_Buffer, 0, RECV_BUFFER_LEN);   // Receive data
                }
                catch (Exception)
                {
                    readLen = 0;
                }

                if (readLen == 0)   // this means "socket is closed"
                {
                    break;  // socket is closed. (in this rule, no more event(callback) will be processed.)
                }

                ReceiveCallback(m_nId, m_Buffer, readLen);  // call callback function
            }

            CloseCallback(m_nId);   // call callback function for socket-close.
        }
        /// <summary>
        /// Writes len bytes from offset 0 of buffer synchronously on the caller's thread. A failed
        /// write reports code 5 and returns false; with no stream, before Init or after End, it
        /// returns false silently.
        /// </summary>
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
                    ErrorCallback(m_nId, 0x05, ex.Message);
                    return false;
                }
                return true;
            }

            return false;
        }
    }
}
