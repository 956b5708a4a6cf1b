/*
 * Adds nothing to RestConnection; queries go to the given host through the given proxy.
 */
using System;
using System.Net;
using RSG.Base.Net;

namespace RSG.Interop.Limelight
{
    public class LimelightConnection : RestConnection
    {
        public LimelightConnection(Uri host, IWebProxy proxy) : base(host, proxy)
        {
        }
    }
}
