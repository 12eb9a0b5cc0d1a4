/*
 * Sends one form-encoded HTTP POST asynchronously and reports the response body as a string. It
 * reports through a callback, the Result property and a wait handle. Post stores the UTF-8 body in
 * _postData and requests the request stream. Callback then writes that body and starts the
 * response read with Response_Completed. HandleCallback publishes a result; when the
 * request-stream step fails, it publishes an empty string so any waiter is released.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Global.Contracts;

namespace Global.Http
{
    public partial class Webclient
    {
        readonly Action<string> _callback;
        readonly IEnvironmentProvider _environmentProvider;
        AutoResetEvent stopWaitHandle;

        public bool Used { get; set; }
        public string Result { get; set; }

        public Webclient(Action<string> callback, IEnvironmentProvider environmentProvider)
        {
            _callback = callback;
            _environmentProvider = environmentProvider;
        }

        byte[] _postData;
        /// <summary>
        /// With awaitResult, the calling thread blocks until HandleCallback sets stopWaitHandle.
        /// Every exception here, including the in-use one, is logged and swallowed, so the caller
        /// never sees an error.
        /// </summary>
        public void Post(string url, string querystring, bool awaitResult = false)
        {
            try
            {
                _environmentProvider.Debug("Webclient post url: {0}, data: {1}", url, querystring);

                // A second Post while Used is true throws, and the catch below only logs it, so
                // nothing is sent.
                if (Used)
                {
                    throw new Exception("Webclient already in use");
                }

                Used = true;

                // Must be set before BeginGetRequestStream, because Callback reads it when the
                // stream becomes ready.
                _postData = PostData(querystring);

                HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                myHttpWebRequest.ContentType = "application/x-www-form-urlencoded";
                myHttpWebRequest.Method = "POST";
                stopWaitHandle = new AutoResetEvent(false);
                myHttpWebRequest.BeginGetRequestStream(Callback, myHttpWebRequest);

                if (awaitResult)
                {
                    stopWaitHandle.WaitOne();
                }
            }
            catch (Exception ex)
            {
                _environmentProvider.Debug("Webclient exception at Post: {0}", ex);
            }
        }

        static byte[] PostData(string data)
        {
            // Get the post data
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetBytes(data);
        }

        /// <summary>
        /// Runs when the request stream is ready: it writes the stored body, closes the stream,
        /// then begins reading the response.
        /// </summary>
        void Callback(IAsyncResult ar)
        {
            try
            {
                HttpWebRequest myHttpWebRequest = ((HttpWebRequest)ar.AsyncState);

                using (Stream newStream = myHttpWebRequest.EndGetRequestStream(ar))
                {
                    newStream.Write(_postData, 0, _postData.Length);
                }

                myHttpWebRequest.BeginGetResponse(Response_Completed, myHttpWebRequest);
            }
            catch (Exception ex)
            {
                _environmentProvider.Debug("Webclient exception at Callback: {0}", ex);
                HandleCallback(string.Empty);
            }
        }

        void HandleCallback(string result)
        {
            _environmentProvider.Debug("Got result: {0}", result);

            Result = result;

            if (_callback != null)
            {
                _callback(result);
            }

            if (stopWaitHandle != null)
            {
                stopWaitHandle.Set();
            }
        }
    }
}
