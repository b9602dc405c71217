// Stand-in for the Google Analytics plugin for Unity: the hit builders, which only collect the values of a hit.
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The plugin's builders check their required values before a hit is sent, such as the category and
/// action of an event; this stub checks nothing and leaves out setters such as SetCustomMetric.
/// </summary>
public abstract class HitBuilder<T> where T : new()
{
    /// <summary>
    /// A key set twice keeps its last value, and ToString lists keys in sorted order:
    /// SetEventLabel("x") then SetEventCategory("y") prints "eventCategory=y, eventLabel=x".
    /// </summary>
    private readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

    protected T Set(string key, object value)
    {
        values[key] = value;
        return (T)(object)this;
    }

    public T SetCustomDimension(int dimensionNumber, string value)
    {
        return Set("cd" + dimensionNumber, value);
    }

    public T SetCampaignID(string campaignID)
    {
        return Set("campaignID", campaignID);
    }

    public T SetCampaignName(string campaignName)
    {
        return Set("campaignName", campaignName);
    }

    public T SetCampaignSource(string campaignSource)
    {
        return Set("campaignSource", campaignSource);
    }

    public T SetCampaignMedium(string campaignMedium)
    {
        return Set("campaignMedium", campaignMedium);
    }

    public T SetCampaignContent(string campaignContent)
    {
        return Set("campaignContent", campaignContent);
    }

    public override string ToString()
    {
        return string.Join(", ", values.Select(kv => kv.Key + "=" + kv.Value).ToArray());
    }
}

public class AppViewHitBuilder : HitBuilder<AppViewHitBuilder>
{
    public AppViewHitBuilder SetScreenName(string screenName)
    {
        return Set("screenName", screenName);
    }
}

public class EventHitBuilder : HitBuilder<EventHitBuilder>
{
    public EventHitBuilder SetEventCategory(string eventCategory)
    {
        return Set("eventCategory", eventCategory);
    }

    public EventHitBuilder SetEventAction(string eventAction)
    {
        return Set("eventAction", eventAction);
    }

    public EventHitBuilder SetEventLabel(string eventLabel)
    {
        return Set("eventLabel", eventLabel);
    }

    public EventHitBuilder SetEventValue(long eventValue)
    {
        return Set("eventValue", eventValue);
    }
}

public class TransactionHitBuilder : HitBuilder<TransactionHitBuilder>
{
    public TransactionHitBuilder SetTransactionID(string transactionID)
    {
        return Set("transactionID", transactionID);
    }

    public TransactionHitBuilder SetAffiliation(string affiliation)
    {
        return Set("affiliation", affiliation);
    }

    public TransactionHitBuilder SetRevenue(double revenue)
    {
        return Set("revenue", revenue);
    }

    public TransactionHitBuilder SetTax(double tax)
    {
        return Set("tax", tax);
    }

    public TransactionHitBuilder SetShipping(double shipping)
    {
        return Set("shipping", shipping);
    }
}

public class ExceptionHitBuilder : HitBuilder<ExceptionHitBuilder>
{
    public ExceptionHitBuilder SetExceptionDescription(string exceptionDescription)
    {
        return Set("exceptionDescription", exceptionDescription);
    }

    public ExceptionHitBuilder SetFatal(bool fatal)
    {
        return Set("fatal", fatal);
    }
}

public class SocialHitBuilder : HitBuilder<SocialHitBuilder>
{
    public SocialHitBuilder SetSocialNetwork(string socialNetwork)
    {
        return Set("socialNetwork", socialNetwork);
    }

    public SocialHitBuilder SetSocialAction(string socialAction)
    {
        return Set("socialAction", socialAction);
    }

    public SocialHitBuilder SetSocialTarget(string socialTarget)
    {
        return Set("socialTarget", socialTarget);
    }
}

public class TimingHitBuilder : HitBuilder<TimingHitBuilder>
{
    public TimingHitBuilder SetTimingCategory(string timingCategory)
    {
        return Set("timingCategory", timingCategory);
    }

    public TimingHitBuilder SetTimingInterval(long timingInterval)
    {
        return Set("timingInterval", timingInterval);
    }

    public TimingHitBuilder SetTimingName(string timingName)
    {
        return Set("timingName", timingName);
    }

    public TimingHitBuilder SetTimingLabel(string timingLabel)
    {
        return Set("timingLabel", timingLabel);
    }
}
