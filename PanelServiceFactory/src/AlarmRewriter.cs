using System.Collections.Generic;
using ServiceModel.Interfaces;
using ServiceModel.Model;

namespace PanelServiceFactory
{
    /// <summary>
    /// Gives each alarm memory detail the configured name of its area; an area without a name
    /// keeps the name the panel reported.
    /// </summary>
    public class AlarmRewriter : IAlarmRewriter
    {
        public AlarmEventDetailCollection Rewrite(AlarmEventDetailCollection alarmEventDetails, Dictionary<int, string> areaNames)
        {
            foreach (var alarmEvent in alarmEventDetails.AlarmEvents)
            {
                string name;
                if (areaNames != null && areaNames.TryGetValue(alarmEvent.AreaNumber, out name) && !string.IsNullOrEmpty(name))
                {
                    alarmEvent.AreaName = name;
                }
            }
            return alarmEventDetails;
        }
    }
}
