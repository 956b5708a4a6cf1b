/*
 * The names are given to HttpMethod.Parse, which ignores case, so Post becomes POST.
 */
namespace RSG
{
    public enum RequestMethod
    {
        Get,
        Post
    }
}
