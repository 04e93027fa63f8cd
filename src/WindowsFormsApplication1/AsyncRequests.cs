/*
 * Fetches a URL on a background thread and hands the decoded UTF-8 body to a callback. Load starts
 * a thread that calls BeginGetResponse and then blocks on a static event. RespCallback ends the
 * response, starts the first body read and sets the event, after which the thread clears
 * IsLoading. ReadCallBack keeps reading 1024-byte chunks into the shared RequestState until the
 * stream ends. It then calls onRequestFinished with true, or with false and empty data on failure.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using System.Threading;

namespace WindowsFormsApplication1
{
    public class RequestState
    {
        /// <summary>
        /// Size of BufferRead, which must be at least BUFFER_SIZE because each read asks for that
        /// many bytes.
        /// </summary>
        const int BufferSize = 1024;
        public StringBuilder RequestData;
        public byte[] BufferRead;
        public HttpWebRequest Request;
        public System.IO.Stream ResponseStream;
        /// <summary>
        /// A Decoder keeps an incomplete multi-byte sequence from the end of one chunk and
        /// completes it with the next, so characters split across reads decode whole.
        /// </summary>
        public Decoder StreamDecode = Encoding.UTF8.GetDecoder();

        public RequestState()
        {
            BufferRead = new byte[BufferSize];
            RequestData = new StringBuilder(String.Empty);
            Request = null;
            ResponseStream = null;
        }
    }
    public class DORDADEXAsyncRequest
    {
        int requestID;
        DORDADEXAsyncRequestCallback callback;
        const int BUFFER_SIZE = 1024;
        /// <summary>
        /// Static, so it is shared by every instance; while it is set, Load returns without doing
        /// anything.
        /// </summary>
        public static bool IsLoading = false;
        /// <summary>
        /// Static and auto-resetting; RespCallback sets it in every outcome, which lets the worker
        /// thread end.
        /// </summary>
        static AutoResetEvent evt = new AutoResetEvent(false);
        bool forceCheck;

        public void Load(string url, int requestID, DORDADEXAsyncRequestCallback callback, bool forceCheck)
        {
            if (IsLoading)
                return;
            this.forceCheck = forceCheck;

            IsLoading = true;
            new Thread(() =>
            {
                this.callback = callback;
                this.requestID = requestID;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(
                    new Uri(url));
                request.Timeout = 5000;
                request.ReadWriteTimeout = 5000;
                // Bypasses any cache, so each request reaches the server.
                request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
                RequestState rs = new RequestState();
                rs.Request = request;

                request.BeginGetResponse(new
                    AsyncCallback(RespCallback), rs);


                // BeginGetResponse ignores Timeout, so the wait gives up after it and aborts the
                // request; RespCallback then reports the failure and sets evt.
                if (!evt.WaitOne(request.Timeout))
                {
                    request.Abort();
                    evt.WaitOne();
                }
                // IsLoading is cleared once the response headers arrive, while the body may still
                // be read by ReadCallBack.
                IsLoading = false;
                return;

            }).Start();
        }

        /// <summary>
        /// Runs when the headers arrive, when the request fails, or after Abort; the finally block
        /// sets evt in every case.
        /// </summary>
        void RespCallback(IAsyncResult ar)
        {
            RequestState rs = (RequestState)ar.AsyncState;
            HttpWebRequest request = rs.Request;
            try
            {
                HttpWebResponse resp = (HttpWebResponse)request.EndGetResponse(ar);
                rs.ResponseStream = resp.GetResponseStream();
                rs.ResponseStream.BeginRead(rs.BufferRead, 0,
                    BUFFER_SIZE, new AsyncCallback(ReadCallBack), rs);
            }
            catch (Exception e)
            {
                e.ToString();
                this.callback.onRequestFinished(false, forceCheck, requestID, new StringBuilder());
            }
            finally
            {
                evt.Set();
            }
        }
        /// <summary>
        /// Each completed read appends its decoded text and starts the next read with this same
        /// method, so the body is built by a chain of callbacks; a read of 0 bytes marks the end.
        /// </summary>
        void ReadCallBack(IAsyncResult asyncResult)
        {
            RequestState rs = (RequestState)asyncResult.AsyncState;
            int read;
            try
            {
                read = rs.ResponseStream.EndRead(asyncResult);
            }
            catch (Exception)
            {
                // A connection lost while the body is read reports false with empty data.
                rs.ResponseStream.Close();
                this.callback.onRequestFinished(false, forceCheck, requestID, new StringBuilder());
                return;
            }
            if (read > 0)
            {
                char[] charBuffer = new char[BUFFER_SIZE];
                int chars = rs.StreamDecode.GetChars(rs.BufferRead, 0, read, charBuffer, 0);
                rs.RequestData.Append(charBuffer, 0, chars);
                rs.ResponseStream.BeginRead(rs.BufferRead, 0, BUFFER_SIZE,
                    new AsyncCallback(ReadCallBack), rs);
            }
            else
            {
                if (rs.RequestData.Length > 0)
                {
                    rs.RequestData.ToString();
                }
                rs.ResponseStream.Close();
                 this.callback.onRequestFinished(true,forceCheck, requestID, rs.RequestData);
            }
        }
    }

}
