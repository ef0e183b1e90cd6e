using System.Collections.Generic;
using ServiceModel.Model;

namespace ServiceModel.Interfaces
{
    /// <summary>
    /// Rewrites alarm memory details before they are reported, given the configured area names.
    /// </summary>
    public interface IAlarmRewriter
    {
        AlarmEventDetailCollection Rewrite(AlarmEventDetailCollection alarmEventDetails, Dictionary<int, string> areaNames);
    }
}
