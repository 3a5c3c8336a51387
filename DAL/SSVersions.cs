/*
 * Five values; None is 0, so default(SSVersions) is None.
 */
namespace DAL
{
    public enum SSVersions
    {
        None,
        Pro,
        Media,
        ProDemo,
        BybelMediaDemo
    }
}
