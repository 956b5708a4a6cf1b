using System;
using System.IO;
using System.Net;
using System.Net.Http;

namespace RSG.Base.Net
{
    /// <summary>
    /// Sends queries through the given proxy, or the system's proxy setting when it is null.
    /// </summary>
    public class RestConnection
    {
        #region Members
        private HttpClient _client;
        #endregion

        public RestConnection(Uri host, IWebProxy proxy)
        {
            _client = new HttpClient(new HttpClientHandler { Proxy = proxy }) { BaseAddress = host };
        }

        public Stream RunQuery(IRestQuery query)
        {
            HttpResponseMessage response = _client.Send(query.Request);
            response.EnsureSuccessStatusCode();
            return (response.Content.ReadAsStream());
        }
    }
}
