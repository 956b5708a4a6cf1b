/*
 * Email choices for a purge request; the request body carries the name in lower case, e.g.
 * "detail".
 */
namespace RSG.Interop.Limelight
{
    public enum EmailType
    {
        None,
        Summary,
        Detail
    }
}
