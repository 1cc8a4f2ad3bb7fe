/*
 * Client side of a request/reply protocol over one WebSocket. Each request is Thrift-encoded with
 * a name, the session id and a 16-bit token, deflated when large, and kept in query_dict_ under
 * that token until its reply arrives. The socket's receive event only queues raw frames under a
 * lock. Update, called each frame on the thread that ran Init, parses those frames, matches
 * replies by token, applies side data such as user info, session id and server time, and runs the
 * callbacks. Update also sends queued requests, times out stale ones, closes an idle link and
 * reopens a closed one a limited number of times, after which isNetworkError turns true and the
 * owner must call HandleNetworkError.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Thrift;
using Thrift.Protocol;
using WebSocket4Net;
using Unity.IO.Compression;
using System.Threading;
using System.IO;

namespace Sirius.Protocol
{
    public class NetManager : System.IDisposable
    {
        public delegate void LogFunction(string log);

        /// <summary>
        /// Number of automatic reopen attempts Update makes while requests are pending; once it is
        /// reached, isNetworkError becomes true.
        /// </summary>
        static readonly int kMaxErrorRetryCount = 2;
        /// <summary>
        /// Idle limit in milliseconds: with no pending requests, Update closes the socket once
        /// Wait_Time reaches this value (60 s).
        /// </summary>
        static readonly long kLinkDuration = 60000;
        static readonly long kConnectTimeout = 10000;

        /// <summary>
        /// Thread id captured by Init; Query rejects calls from any other thread, since query_dict_
        /// is used without locking.
        /// </summary>
        int mainThreadId_;
        WebSocket websocket_;
        /// <summary>
        /// Frames handed over by the socket's receive event; they are added and removed under a
        /// lock on the list.
        /// </summary>
        List<byte[]> receive_buf_list_ = new List<byte[]>();
        public LogFunction log_function_ = new LogFunction(System.Console.WriteLine);
        public System.Action<NetQuery> qry_err_handler_;

        /// <summary>
        /// Incremented for each request and folded into the token range by Query.
        /// </summary>
        int query_id_ = 0;
        /// <summary>
        /// Reopen attempts made since the socket was last open or the counter was last reset.
        /// </summary>
        int err_retry_num_ = 0;

        /// <summary>
        /// Set from field 4 of a reply and written into every request; empty means not logged in.
        /// </summary>
        string session_id_ = string.Empty;
        /// <summary>
        /// Keyed by token. An entry is removed when its reply is parsed, when it times out, when a
        /// retry is declined, or on Logout.
        /// </summary>
        Dictionary<int, NetQuery> query_dict_ = new Dictionary<int, NetQuery>();         // 保存所有的请求

        /// <summary>
        /// Updated in place by field 2 of replies, so QueryManager.UserInfo returns this same
        /// object.
        /// </summary>
        public SirusUserInfo root_user_info = new SirusUserInfo();

        void CheckInMainThread()
        {
            if(Thread.CurrentThread.ManagedThreadId != mainThreadId_)
            {
                throw new System.Exception("must call in main thread!");
            }
        }

        /// <summary>
        /// Finalizer path; Dispose suppresses finalization once the socket has been released.
        /// </summary>
        ~NetManager()
        {
            Dispose();
        }

        public void Init()
        {
            Init("ws://192.168.0.154:910");
        }

        /// <summary>
        /// Creates the socket without opening it; the first Query opens it. The main thread id is
        /// captured here, so Init must run on the thread that will later call Query and Update.
        /// </summary>
        public void Init(string http)
        {
            
            Log("NetManager Init Address = " + http);
            websocket_ = new WebSocket(http, "", WebSocketVersion.DraftHybi10);
            websocket_.DataReceived += websocket__DataReceived;
            mainThreadId_ = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// A second call only reaches Close, which returns at once because websocket_ is already
        /// null.
        /// </summary>
        public void Dispose()
        {
            Close();
            if(websocket_ != null)
            {
                websocket_.DataReceived -= websocket__DataReceived;
                websocket_.Dispose();

                websocket_ = null;

                System.GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Opens only from the None or Closed state. Any request marked as sending is first put
        /// back to Waiting, because its bytes went to the connection that closed; Update sends
        /// Waiting requests again once the new socket is open. A failed Open is only logged, and
        /// the reconnect logic in Update continues from the still-closed state.
        /// </summary>
        void Open()
        {
            if (websocket_.StateCode == WebSocketStateConst.None || websocket_.StateCode == WebSocketStateConst.Closed)
            {
                //检查所有在发送的的消息
                foreach (var pair in query_dict_)
                {
                    if (pair.Value.isSending)
                    {
                        pair.Value.isSending = false;
                    }
                }
            }
            if (websocket_.StateCode == WebSocketStateConst.None || websocket_.StateCode == WebSocketStateConst.Closed)
            {
                try
                {
                    //检查所有在发送的的消息
                    foreach (var pair in query_dict_)
                    {
                        if (pair.Value.isSending)
                        {
                            pair.Value.isSending = false;
                        }
                    }

                    websocket_.Open();

                }
                catch (System.Exception e)
                {
                    Log(e.ToString());
                }
            }
        }

        void Close()
        {
            if(websocket_ == null)
            {
                return;
            }

            if (websocket_.StateCode == WebSocketStateConst.Open || websocket_.StateCode == WebSocketStateConst.Connecting)
            {
                websocket_.Close();
            }
            // Clearing the counter gives a later reconnect the full number of automatic attempts.
            err_retry_num_ = 0;
        }



        /// <summary>
        /// Runs on the socket's event thread, so it only queues the frame; parsing waits for
        /// Update.
        /// </summary>
        void websocket__DataReceived(object sender, DataReceivedEventArgs e)
        {
            lock(receive_buf_list_)
            {
                receive_buf_list_.Add(e.Data);
            }
        }

        /// <summary>
        /// 处理收到的网络消息
        /// </summary>
        /// <param name="inbuf"></param>
        void HandleServerMsg(byte[] inbuf)
        {
            // Declared outside the try so that a parse failure after the token lookup can still
            // complete the request with -2.
            NetQuery qry = null;

            try
            {
                using (TSiriusProtocol ip = new TSiriusProtocol(new Thrift.Transport.TMemoryBuffer(inbuf)))
                {
                    // 读取头部
                    ip.ReadByte();

                    // Header layout after the leading byte: request name, the 16-bit token echoed
                    // from Query, the server result code and the server message.
                    string qry_name = ip.ReadString();
                    int token = ip.ReadI16();
                    int srv_ret = ip.ReadI32();
                    string srv_msg = ip.ReadString();
                    Log(string.Format("NetManager Receive: name = {0}, token = {1}, srv_ret = {2}, srv_msg = {3}", qry_name, token, srv_ret, string.IsNullOrEmpty(srv_msg) ? "null" : srv_msg));

                    // A reply whose token is not pending, such as one arriving after its request
                    // timed out, is dropped without any callback.
                    query_dict_.TryGetValue(token, out qry);
                    if(qry != null)
                    {
                        query_dict_.Remove(token);
                    }
                    else
                    {
                        return;
                    }

                    object data = null;
                    // Reads tagged fields until a Stop field or the end of the buffer; each field
                    // ID carries a different kind of data.
                    while( ip.Transport.Peek())
                    {
                        TField field = ip.ReadFieldBegin();
                        if (field.Type == TType.Stop)
                            break;

                        switch (field.ID)
                        {
                            case (1):
                                // The payload is decoded only when the request named a return type
                                // and the wire type matches it; otherwise it is skipped and
                                // Ret_obj stays null.
                                if (qry.ret_type_ != null && field.Type == TSirius.MapTType(qry.ret_type_))
                                {
                                    data = TSirius.ReadObject(ip, null, qry.ret_type_);
                                }
                                else
                                {
                                    TProtocolUtil.Skip(ip, field.Type);
                                }
                                break;
                            case (2):
                                // Field 2 carries a name within the user info, which is passed
                                // with the reader to TSirius.ModifyObject to update
                                // root_user_info.
                                string root_name = ip.ReadString();
                                int i = 0;
                                while (i++ == 0)
                                {
                                    field = ip.ReadFieldBegin();
                                    TSirius.ModifyObject(root_user_info, root_name, ip);
                                }
                                break;
                            case (3):
                                string err_msg = ip.ReadString();
                                break;
                            case (4):
                                // Once a session id arrives, is_logined becomes true and the id is
                                // sent with every later request.
                                session_id_ = ip.ReadString();
                                Log("NetManager Get Session");
                                break;
                            case (5):
                                // Passes the server's time value to ServerTime, which QueryManager
                                // then advances every frame.
                                ServerTime.SetSyncSecond(ip.ReadI32());
                                break;                            
                            default:
                                TProtocolUtil.Skip(ip, field.Type);
                                break;
                        }
                    }

                    // The result is set only after all fields are read, so side effects such as a
                    // new session id are in place before the callbacks run.
                    qry.SetResult(srv_ret, srv_msg, data);
                }
            }
            catch (System.Exception e)
            {
                Log(e.Message);
                if (qry != null)
                {
                    qry.SetResult(-2, "parse serveret error", null);
                }
            }

            // Unknown tokens, and failures before the lookup, end here with no callback.
            if (qry == null)
                return;

            // The error hook sees every parsed reply, successful or not, before the request's own
            // callback.
            if (qry_err_handler_ != null)
            {
                qry_err_handler_(qry);
            }

            // Exceptions from the callback are swallowed, so Update goes on to handle the
            // remaining frames.
            qry.SafeCallBack();
        }

        /// <summary>
        /// 清除超时
        /// </summary>
        /// <param name="deltaTime"></param>
        void ClearTimeOut(float deltaTime)
        {
            // deltaTime is in the same unit as NetQuery.WaitTime, seconds when it comes from
            // Time.deltaTime. With the 15 s default, a request at 60 frames per second expires
            // after about 900 frames.
            if (deltaTime <= 0)
                return;

            if (query_dict_.Count == 0)
                return;

            List<int> ids = null;
            // Iterates over a copy because callbacks may add new requests to query_dict_; expired
            // tokens are collected and removed only after the loop.
            foreach (var pair in new List<KeyValuePair<int, NetQuery>>(query_dict_))
            {
                NetQuery qry = pair.Value;
                // Only Waiting and Sending requests count down. Reading state also turns a request
                // whose time is already used up into TimeOut, which is then skipped.
                if (qry.state < NetQuery.State.Error)
                {
                    qry.WaitTime -= deltaTime;

                    if (qry.WaitTime <= 0)
                    {
                        // -1 is the connection-failure code, also used by HandleNetworkError.
                        qry.SetResult(-1, "服务器连接失败！", null);
                        qry.SafeCallBack();

                        if (ids == null)
                            ids = new List<int>();

                        ids.Add(pair.Key);
                    }
                }
            }

            if (ids != null)
            {
                foreach (var id in ids)
                {
                    query_dict_.Remove(id);
                }
            }
        }

        /// <summary>
        /// 处理网络错误
        /// </summary>
        public void HandleNetworkError(bool bRetry)
        {
            // Declining a retry completes every pending request with -1. The dictionary is copied
            // and cleared first, so callbacks that issue new requests start from an empty table.
            if(!bRetry)
            {
                var pending = new List<KeyValuePair<int, NetQuery>>(query_dict_);
                query_dict_.Clear();
                foreach (var pair in pending)
                {
                    pair.Value.SetResult(-1, "服务器连接失败！", null);
                    pair.Value.SafeCallBack();
                }
            }
            else
            {
                //重新尝试链接
                Open();
            }

            // Resetting the counter clears isNetworkError and gives Update a fresh set of
            // automatic attempts if the retry also fails.
            err_retry_num_ = 0;
        }


        /// <summary>
        /// 更新
        /// </summary>
        public void Update(float deltaTime)
        {
            // Drains queued frames in arrival order; the lock is held only while taking one frame,
            // not while parsing it.
            while(receive_buf_list_.Count > 0)
            {
                byte[] data;
                lock(receive_buf_list_)
                {
                    data = receive_buf_list_[0];
                    receive_buf_list_.RemoveAt(0);
                }


                HandleServerMsg(data);
            }

            if (websocket_.State == WebSocketState.Open)
            {
                // An open socket ends the failure streak.
                err_retry_num_ = 0;

                if (query_dict_.Count == 0)
                {
                    // With nothing pending, an idle connection is closed after kLinkDuration; the
                    // next Query reopens it.
                    if (Wait_Time >= kLinkDuration)
                    {
                        Log("NetManager Disconnect");
                        websocket_.Close();
                    }
                }
                else
                {

                    //开始处理请求句柄
                    foreach (var pair in query_dict_)
                    {
                        // Sends requests that were queued while the socket was not ready or were
                        // put back by Open; marking them Sending keeps them from being sent again
                        // next frame.
                        if (pair.Value.state == NetQuery.State.Waiting)
                        {
                            pair.Value.isSending = true;
                            ArraySegment<byte> data = pair.Value.QueryData;
                            websocket_.Send(data.Array, data.Offset, data.Count);
                        }
                    }

                    // Timeouts advance only here, that is while the socket is open and requests
                    // are pending.
                    ClearTimeOut(deltaTime);

                }
            }


            // A closed socket is reopened only while requests are pending and fewer than
            // kMaxErrorRetryCount attempts have been made. With 2 allowed, after two failed
            // reopens the counter stays at 2 and isNetworkError becomes true.
            if (websocket_.State == WebSocketState.Closed || websocket_.State == WebSocketState.None)
            {
                //尝试重新连接
                if (query_dict_.Count > 0)
                {
                    if (err_retry_num_ < kMaxErrorRetryCount)
                    {
                        err_retry_num_++;
                        Log("Connect break, try reconnect..." + err_retry_num_);

                        Open();
                    }
                }
            }
        }

        /// <summary>
        /// Only clears the reopen counter; pending requests and the session are kept.
        /// </summary>
        public void Reset()
        {
            err_retry_num_ = 0;
        }

        void Log(string str)
        {
            if(log_function_ != null)
            {
                log_function_(str);
            }
        }

        public bool is_logined
        {
            get
            {
                return !string.IsNullOrEmpty(session_id_);
            }
        }

        /// <summary>
        /// 没有新请求的情况下 没有收到对方发送数据的时间
        /// </summary>
        public int Wait_Time
        {
            get
            {
                // Milliseconds between the local clock and the socket's LastActiveTime; for
                // example, 8,000,000 ticks of 100 ns give 800.
                return (int)((System.DateTime.Now.Ticks - websocket_.LastActiveTime.Ticks) / System.TimeSpan.TicksPerMillisecond);
            }
        }

        /// <summary>
        /// True while the socket is connecting, or while it is open with replies outstanding;
        /// QueryManager combines this with Wait_Time to decide whether to show the waiting
        /// indicator.
        /// </summary>
        public bool isConnecting
        {
            get
            {
                if(websocket_.State == WebSocketState.Connecting)
                {
                    return true;
                }

                if (websocket_.State == WebSocketState.Open && query_dict_.Count > 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// True only when the socket is down and Update has used all of its automatic reopen
        /// attempts.
        /// </summary>
        public bool isNetworkError
        {
            get
            {
                if (websocket_.State == WebSocketState.None || websocket_.State == WebSocketState.Closed)
                {
                    if (err_retry_num_ >= kMaxErrorRetryCount)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Closes the socket, forgets the session and drops pending requests without calling their
        /// callbacks.
        /// </summary>
        public void Logout()
        {
            Close();
            session_id_ = string.Empty;
            query_dict_.Clear();
            Reset();
        }

        public NetQuery Query(string name, object content, System.Action<NetQuery> executor, System.Type retType = null)
        {
            // Throws for a wrong thread or an empty name; QueryManager.Query turns both into a
            // null result.
            CheckInMainThread();

            if (string.IsNullOrEmpty(name))
                throw new System.ArgumentNullException("name");

            // Starts connecting if the socket is closed; the request below is queued either way.
            Open();

            NetQuery qry;
            // Tokens cycle through 1000 to 32766, so they fit the 16-bit header: query_id_ 1 gives
            // 1001, 31766 gives 32766, and 31767 wraps to 1000. A token that is still pending when
            // reused is overwritten in query_dict_.
            int token = ++query_id_ % 31767 + 1000;
            using (TProtocol op = new TSiriusProtocol(new Thrift.Transport.TMemoryBuffer()))
            {
                op.WriteStructBegin(new Thrift.Protocol.TStruct());

                // Marker byte for an uncompressed request; compressed requests start with 'x'
                // instead.
                op.WriteByte((sbyte)'t');

                op.WriteString(name);
                op.WriteString(session_id_);
                op.WriteI16((short)token);



                if(content != null)
                {
                    // The content object is serialized by its runtime type; with null content only
                    // the header is sent.
                    TSirius.WriteObject(op, content, content.GetType());
                }

                op.WriteStructEnd();

                byte[] buffer = ((Thrift.Transport.TMemoryBuffer)op.Transport).GetBuffer();
                byte[] dat = buffer;
                // Encoded requests over 1024 bytes are deflated and prefixed with 'x', so a
                // 3000-byte buffer is sent as one byte plus the compressed stream. The
                // DeflateStream is closed before ToArray so its final block is in the
                // MemoryStream, which leaveOpen keeps usable.
                if (buffer.Length > 1024)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        ms.WriteByte((byte)'x');
                        using (var deflateStream =new DeflateStream(ms, CompressionMode.Compress, true))
                        {
                            deflateStream.Write(buffer, 0, buffer.Length);
                            deflateStream.Flush();
                            deflateStream.Close();
                        }

                        dat = ms.ToArray();
                    }

                }

                qry = NetQuery.Create(name, new ArraySegment<byte>(dat), executor, retType);

                Log(string.Format("NetManager Query: name = {0}, token = {1}", name, token));
            }

            // Sent at once only after the handshake; otherwise the request stays Waiting and
            // Update sends it when the socket is open.
            if (websocket_.Handshaked)
            {
                websocket_.Send(qry.QueryData.Array, qry.QueryData.Offset, qry.QueryData.Count);
                qry.isSending = true;
            }

            query_dict_[token] = qry;

            return qry;
        }
    }
}
