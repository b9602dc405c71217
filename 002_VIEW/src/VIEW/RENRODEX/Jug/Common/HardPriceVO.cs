namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// A pack of hard currency offered for real money: how much hard currency it gives, an
    /// optional reward expression granted with it, and its store display (price text, symbol,
    /// description, image).
    /// </summary>
    public class HardPriceVO : BaseVO
    {
        public int hardCount { get; set; }
        public string reward { get; set; }
        public string symbol { get; set; }
        public string price { get; set; }
        public string description { get; set; }
        public string iconURL { get; set; }
    }
}
