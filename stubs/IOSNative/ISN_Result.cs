// Stand-in for Stan's iOS Native plug-in (ISN_Result): the outcome of a native call, success or an error "code|description".
public class ISN_Result
{
    private readonly bool isSucceeded;

    public ISN_Result(bool IsResultSucceeded)
    {
        isSucceeded = IsResultSucceeded;
    }

    /// <summary>
    /// A failure; errorData is "code|description".
    /// </summary>
    public ISN_Result(string errorData)
    {
        isSucceeded = false;
    }

    public bool IsSucceeded
    {
        get { return isSucceeded; }
    }
}
