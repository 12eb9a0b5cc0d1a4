/*
 * Sends GET and POST requests through one HttpClient shared by every instance. It also builds a
 * query string from added parameters. Each request method catches all exceptions and returns an
 * empty result instead: Stream.Null or an empty string. The optional environment is used only for
 * debug logging.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using xBrainLab.Security.Cryptography;
using System.IO;
using System.Net.Http;
using VangstenApp.Domain.Contracts;

namespace VangstenApp.Domain.Urls
{
    public class Requester
    {
        private Dictionary<string, string> _queryParameters;

        /// <summary>
        /// Static, so all instances reuse one client and its connections.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient();

        private readonly IVangstenAppEnvironmentProvider _environment;

        public Requester()
        {
        }

        public Requester(IVangstenAppEnvironmentProvider environment)
        {
            _environment = environment;
        }

        /// <summary>
        /// The method name is compared case-insensitively. A POST is sent with no body and returns
        /// the response stream, or null when there is no content. Any other method does a GET. A
        /// failure returns Stream.Null, so callers can receive null or an empty stream.
        /// </summary>
        public async Task<Stream> GetStreamResultAsync(string url, int timeoutMs, string method="POST")
        {
            try
            {
                if (_environment != null)
                    _environment.Debug("Requester streamresult for url: {0}", url);

                if (method.ToUpper() == "POST")
                {
                    var result = await _client.PostAsync(url, null);
                    // The status code is not checked, so the body of an error response is returned
                    // as well.
                    if (result != null && result.Content != null)
                        return await result.Content.ReadAsStreamAsync();
                    return null;
                }
                else
                {
                    return await _client.GetStreamAsync(url);
                }

            }
            catch { }

            return Stream.Null;
        }

        public async Task<string> GetResultAsync(string url, int timeoutMs)
        {
            try
            {
                if (_environment != null)
                    _environment.Debug("Requester getresult for url: {0}", url);

                // GetStringAsync throws on a non-success status; that exception is caught here and
                // gives an empty string.
                return await _client.GetStringAsync(url);
            }
            catch { }

            return string.Empty;
        }

        /// <summary>
        /// Posts the bytes as the raw body. A null array makes ByteArrayContent throw, which is
        /// caught and gives an empty string.
        /// </summary>
        public async Task<string> PostResultAsync(string url, byte[] bytes)
        {
            try
            {
                if(_environment != null)
                    _environment.Debug("Requester postresult (bytes) for url: {0}", url);

                using (var response = await _client.PostAsync(url, new ByteArrayContent(bytes)))
                {
                    if(response != null && response.Content != null)
                        return await response.Content.ReadAsStringAsync();
                }
            }
            catch { }

            return string.Empty;
        }

        /// <summary>
        /// Posts form-urlencoded UTF-8 text, with null sent as an empty body. The status is not
        /// checked, so the caller compares the returned text, e.g. DataPoster checks for "OK".
        /// </summary>
        public async Task<string> PostResultAsync(string url, string postRequest)
        {
            try
            {
                if (_environment != null)
                    _environment.Debug("Requester postresult (string) for url: {0}", url);

                using (var response =
                    await _client.PostAsync(url, new StringContent(postRequest ?? string.Empty, Encoding.UTF8, "application/x-www-form-urlencoded")))
                {
                    if (response != null && response.Content != null)
                        return await response.Content.ReadAsStringAsync();
                }
            }
            catch { }

            return string.Empty;
        }

        /// <summary>
        /// Behaves the same as PostResultAsync with a string body.
        /// </summary>
        public async Task<string> PostResultAsyncForString(string url, string postRequest)
        {
            try
            {
                if (_environment != null)
                    _environment.Debug("Requester postresult (string) for url: {0}", url);

                using (var response =
                    await _client.PostAsync(url, new StringContent(postRequest ?? string.Empty, Encoding.UTF8, "application/x-www-form-urlencoded")))
                {
                    if (response != null && response.Content != null)
                        return await response.Content.ReadAsStringAsync();
                }
            }
            catch { }

            return string.Empty;
        }

        /// <summary>
        /// Creates the dictionary on first use. Adding a name that is already present throws
        /// ArgumentException. The returned dictionary is the live one, not a copy.
        /// </summary>
        public Dictionary<string,string> AddQs(string name, string value)
        {
            if (_queryParameters == null) _queryParameters = new Dictionary<string, string>();
            _queryParameters.Add(name, value);
            return _queryParameters;
        }

        public string QueryString
        {
            get
            {
                var sb = new StringBuilder();
                if (_queryParameters!=null)
                    foreach (var key in _queryParameters.Keys)
                    {
                        // Only values are escaped, so a = "x y" gives "a=x%20y&". Every pair ends
                        // with '&', and with no parameters the result is empty.
                        sb.AppendFormat("{0}={1}&", key, Uri.EscapeDataString(_queryParameters[key] ?? string.Empty));
                    }

                return sb.ToString();
            }
        }

    }
}
