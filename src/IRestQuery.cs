/*
 * Lets RestConnection send any object that exposes a ready HttpRequestMessage.
 */
using System.Net.Http;

namespace RSG.Base.Net
{
    public interface IRestQuery
    {
        HttpRequestMessage Request { get; }
    }
}
