/*
 * One URL to purge; it is serialized as url, regex and delete, and both flags default to false.
 */
namespace RSG.Interop.Limelight
{
    public record PurgeEntry(string Url, bool Regex = false, bool Delete = false);
}
