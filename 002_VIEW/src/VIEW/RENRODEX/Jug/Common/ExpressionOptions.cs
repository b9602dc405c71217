/*
 * Declares five expression options, numbered 0 to 4 in declaration order.
 */
namespace VIEW.RENRODEX.Jug.Common
{
    public enum ExpressionOptions
    {
        ANY,
        GRANT_RESOURCES,
        REVOKE_RESOURCES,
        TEST,
        GET_AS_REQUIREMENTS
    }
}
