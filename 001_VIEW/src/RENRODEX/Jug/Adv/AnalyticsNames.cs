namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Analytics event categories, as JugAnalyticsConst.Category lists them.
    /// </summary>
    public class AnalyticsCategories : VIEW.RENRODEX.Jug.Common.JugAnalyticsConst.Category
    {
    }

    /// <summary>
    /// Analytics event actions, as JugAnalyticsConst.GameAction lists them.
    /// </summary>
    public class AnalyticsActions : VIEW.RENRODEX.Jug.Common.JugAnalyticsConst.GameAction
    {
    }

    /// <summary>
    /// Analytics event field names, as AdvAnalyticsConst lists them.
    /// </summary>
    public class AnalyticsParameters : AdvAnalyticsConst
    {
    }
}
