/*
 * Declares a value object that resolves its data and parses link-expression strings.
 */
namespace VIEW.RENRODEX.Jug.Common
{
    public interface IBaseVO
    {
        void ResolveData();

        string getParsedLinkExprString(string s);
    }
}
