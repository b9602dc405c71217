/*
 * Declares one call that produces a string from an array of blobs, with names defaulting to null.
 */
namespace VIEW.RENRODEX.Common
{
    public interface IPatchesService
    {
        string Patch(string[] blobs, string[] names = null);
    }
}
