/*
 * Wraps a REST purge API over HTTP. Init stores a user name and shared key and opens the
 * connection. Each public request method then builds a PurgeQueryBuilder for one function path. It
 * turns that builder into a query with the stored credentials, runs it and returns the raw
 * response body as a string. Any request made before Init throws.
 */
using System;
using System.Collections.Generic;
using RSG.Interop.Limelight;
using RSG;

namespace LimelightControls
{
    using RSG.Base.Net;

    public class PurgeInterface
    {
        #region Members
        private RestConnection Connection;
        private string _hostName = "http://control.llnw.com";
        private string _version = "v1";
        private string _api = "purge-api";
        private string _apiSharedKey = "";
        private string _apiUserName = "";
        /// <summary>
        /// Gates every public request method, and only Init sets it.
        /// </summary>
        private bool _initialized = false;
        #endregion

        /// <summary>
        /// Reads the whole response stream as text, and the using block disposes the stream once it
        /// has been read.
        /// </summary>
        private string RunQuery(IRestQuery query)
        {
            using (System.IO.Stream s = this.Connection.RunQuery(query))
            {
                System.IO.StreamReader sr = new System.IO.StreamReader(s);
                return (sr.ReadToEnd());
            }

        }

        public string GetPurgeEntitlements()
        {
            if(_initialized == false)
            {
                throw new Exception("Not initialized");
            }

            // build request
            string function = "/purgeEntitlements";
            PurgeQueryBuilder builder = new PurgeQueryBuilder(RequestMethod.Get, _hostName, _api, _version, function);
            return (RunQuery(builder.ToQuery(_apiUserName, _apiSharedKey)));
        }

        public string GetRequestStatus(string requestId)
        {
            if (_initialized == false)
            {
                throw new Exception("Not initialized");
            }

            // build request
            string function = string.Format("/requestStatus/{0}/", requestId);
            PurgeQueryBuilder builder = new PurgeQueryBuilder(RequestMethod.Get, _hostName, _api, _version, function);
            return (RunQuery(builder.ToQuery(_apiUserName, _apiSharedKey)));
        }

        /// <summary>
        /// The only request that calls CreatePurgeRequest, and it does so before ToQuery so the
        /// email settings and entries are part of the query.
        /// </summary>
        public string PostPurgeRequest(EmailType emailType, string emailSubject, string emailTo, string emailCC, string emailBCC, List<PurgeEntry> entries)
        {

            if (_initialized == false)
            {
                throw new Exception("Not initialized");
            }

            // build request
            string function = "/request";
            PurgeQueryBuilder builder = new PurgeQueryBuilder(RequestMethod.Post, _hostName, _api, _version, function);
            builder.CreatePurgeRequest(emailType, emailSubject, emailTo, emailCC, emailBCC, entries);
            return (RunQuery(builder.ToQuery(_apiUserName, _apiSharedKey)));
        }

        /// <summary>
        /// Always returns true. Calling it again replaces the connection and the credentials.
        /// </summary>
        public bool Init(string userName, string sharedKey)
        {
            this.Connection = new LimelightConnection(new Uri(_hostName), null);
            _apiUserName = userName;
            _apiSharedKey = sharedKey;
            _initialized = true;
            return (true);
        }

    }
}
