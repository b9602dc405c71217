namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// A native language the player can choose, from the sheet's languages table.
    /// </summary>
    public class LanguageVO : BaseVO
    {
    }
}
