/*
 * Declares a lookup that returns a string value for a given value id.
 */
namespace VIEW.RENRODEX.Common
{
    public interface ILocalModel
    {
        string GetValue(string valueId);
    }
}
