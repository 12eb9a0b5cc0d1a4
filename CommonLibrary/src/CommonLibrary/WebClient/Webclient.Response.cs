/*
 * Finishes an asynchronous request whose state is the HttpWebRequest: the whole response body is
 * read as UTF-8 text and handed to HandleCallback, and any exception is logged and reported as an
 * empty string instead.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace Global.Http
{
    public partial class Webclient
    {
        void Response_Completed(IAsyncResult ar)
        {
            try
            {
                HttpWebRequest myHttpWebRequest = ((HttpWebRequest)ar.AsyncState);

                using (WebResponse response = myHttpWebRequest.EndGetResponse(ar))
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    HandleCallback(reader.ReadToEnd());
                }
            }
            catch (Exception ex)
            {
                _environmentProvider.Debug("Webclient exception at Response_Completed: {0}", ex);
                // A failed request and an empty body both reach HandleCallback as string.Empty.
                HandleCallback(string.Empty);
            }
        }
    }
}
