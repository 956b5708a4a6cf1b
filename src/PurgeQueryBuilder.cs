/*
 * Builds one signed purge API request. The constructor fixes the method and URL, and
 * CreatePurgeRequest optionally sets a JSON body. ToQuery then adds the principal, timestamp and
 * HMAC-SHA256 token headers and returns the same object. ToQuery must run after the body is set,
 * because the token covers the body.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using RSG.Base.Net;

namespace RSG.Interop.Limelight
{
    public class PurgeQueryBuilder : IRestQuery
    {
        #region Members
        /// <summary>
        /// Stays empty for requests without a body, so the signature then covers only method, URL
        /// and timestamp.
        /// </summary>
        private string _body = "";
        #endregion

        public HttpRequestMessage Request { get; }

        public PurgeQueryBuilder(RequestMethod method, string hostName, string api, string version, string function)
        {
            // No slash is inserted between version and function, so function has to carry its own
            // leading slash.
            Request = new HttpRequestMessage(HttpMethod.Parse(method.ToString()), hostName + "/" + api + "/" + version + function);
        }

        public void CreatePurgeRequest(EmailType emailType, string emailSubject, string emailTo, string emailCC, string emailBCC, List<PurgeEntry> entries)
        {
            // The Web options give camelCase names, so entries become url, regex and delete in the
            // JSON.
            _body = JsonSerializer.Serialize(new { emailType = emailType.ToString().ToLowerInvariant(), emailSubject, emailTo, emailCC, emailBCC, entries }, JsonSerializerOptions.Web);
            Request.Content = new StringContent(_body, Encoding.UTF8, "application/json");
        }

        public IRestQuery ToQuery(string userName, string sharedKey)
        {
            string timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
            // The server must rebuild exactly this string (method, absolute URL, timestamp, body)
            // to check the token.
            byte[] data = Encoding.UTF8.GetBytes(Request.Method + Request.RequestUri.AbsoluteUri + timestamp + _body);
            Request.Headers.Add("X-LLNW-Security-Principal", userName);
            Request.Headers.Add("X-LLNW-Security-Timestamp", timestamp);
            // sharedKey must be hex with an even number of digits, or FromHexString throws before
            // any header is sent.
            Request.Headers.Add("X-LLNW-Security-Token", Convert.ToHexStringLower(HMACSHA256.HashData(Convert.FromHexString(sharedKey), data)));
            return (this);
        }
    }
}
