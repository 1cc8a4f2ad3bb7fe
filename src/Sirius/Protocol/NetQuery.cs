/*
 * Holds one pending request: its name, encoded bytes, expected return type, callback and state,
 * plus the result once it arrives. NetManager creates it through Create and moves it between
 * Waiting and Sending as it is queued and sent. NetManager also counts down WaitTime and finishes
 * the request with SetResult followed by SafeCallBack.
 */
using System;

namespace Sirius.Protocol
{
    public class NetQuery
    {
        /// <summary>
        /// Order matters: values before Error mean the request is still in flight, and comparisons
        /// with Error rely on this order.
        /// </summary>
        public enum State
        {
            Waiting,
            Sending,
            Error,
            TimeOut,
            Done,
        }

        /// <summary>
        /// Starting WaitTime, in the unit NetManager subtracts (seconds from Time.deltaTime).
        /// </summary>
        protected const float TIME_OUT = 15f;

        public string name_;
        string query_str_;
        ArraySegment<byte> query_data_;
        public Action<NetQuery> executor_;

        State state_;

        public float WaitTime { set; get; }

        public bool isSilence { set; get; }

        /// <summary>
        /// Reading the state turns a Waiting or Sending request into TimeOut once WaitTime is zero
        /// or less; finished states are returned unchanged.
        /// </summary>
        public State state
        {
            get
            {
                if (state_ >= State.Error)
                    return state_;
                if(WaitTime <=0f)
                {
                    state_ = State.TimeOut;                    
                }

                return state_;
            }
        }

        public bool isSending
        {
            get
            {
                return state_ == State.Sending;
            }
            // Setting true forces Sending from any state; setting false only moves Sending back to
            // Waiting and leaves every other state as it is.
            set
            {
                if(value)
                {
                    state_ = State.Sending;
                }
                else if (state_ == State.Sending)
                    state_ = State.Waiting;
            }
        }

        public string Query_String
        {
            get
            {
                return query_str_;
            }
        }

        public ArraySegment<byte> QueryData
        {
            get
            {
                return query_data_ ;
            }
        }

        public System.Type ret_type_;

        int ret_;

        string ret_msg_;

        object ret_obj_;        

        public static NetQuery Create(string name, string query_str, ArraySegment<byte> query_data, Action<NetQuery> executor, System.Type ret_type = null)
        {
            NetQuery qry = new NetQuery();

            qry.name_ = name;
            qry.query_str_ = query_str;
            qry.query_data_ = query_data;
            qry.ret_type_ = ret_type;
            qry.executor_ = executor;

            qry.state_ = State.Waiting;
            qry.WaitTime = TIME_OUT;

            return qry;
        }

        public static NetQuery Create(string name, string query_str, Action<NetQuery> executor, System.Type ret_type = null)
        {

            return Create(name, query_str, new ArraySegment<byte>(), executor, ret_type);
        }

        public static NetQuery Create(string name, ArraySegment<byte> query_dat, Action<NetQuery> executor, System.Type ret_type = null)
        {
            return Create(name, null, query_dat, executor, ret_type);
        }

        /// <summary>
        /// Always marks the request Done, whether ret reports success or failure.
        /// </summary>
        public void SetResult(int ret, string ret_msg, object ret_obj)
        {
            this.ret_ = ret;
            this.ret_msg_ = ret_msg;
            ret_obj_ = ret_obj;
            state_ = State.Done;
        }

        /// <summary>
        /// Exceptions from the callback are discarded, including the one raised when executor_ is
        /// null.
        /// </summary>
        public void SafeCallBack()
        {
            try
            {
                executor_(this);
            }
            catch (Exception)
            {
            }
        }

        public int Ret { get { return ret_; } }

        public string Err_msg { get { return ret_msg_; } }

        public object Ret_obj { get { return ret_obj_; } }
    }
}
