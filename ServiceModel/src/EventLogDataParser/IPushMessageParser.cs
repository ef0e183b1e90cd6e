using ServiceModel.Model;

namespace ServiceModel.EventLogDataParser
{
    public interface IPushMessageParser
    {
        PushMessage Parse(string message);
    }
}
