using Newtonsoft.Json;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// One captured log line: its text, level and the time it was logged (formatted with the
    /// log's logTimeFormat). ToJSONString is the form sent by remote logging.
    /// </summary>
    public class LogVO
    {
        public enum ErrorLevel
        {
            INFO,
            WARNING,
            ERROR
        }

        public string message;
        public ErrorLevel errorLevel;
        public string time;

        public LogVO(string message, ErrorLevel errorLevel, string time)
        {
            this.message = message;
            this.errorLevel = errorLevel;
            this.time = time;
        }

        public string ToJSONString()
        {
            return JsonConvert.SerializeObject(new { time = time, level = errorLevel.ToString(), message = message });
        }
    }
}
