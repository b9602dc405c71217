/// <summary>
/// Declares three logging calls, one each for info, warning and error messages.
/// </summary>
public interface ILog
{
	void Info(string message);

	void Warning(string message);

	void Error(string message);
}
