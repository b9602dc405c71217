/*
 * Empty class with no fields or members.
 */
namespace VIEW.RENRODEX.Jug.Manager
{
    public class LexiconSpreadsheetJSON
    {
    }
}
