using System.Collections.Generic;
using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    public class ArmingEventStatus
    {
        public ActionResults ActionResult { get; set; }
        public ArmTypes ArmType { get; set; }
        public List<int> AttemptedAreas { get; set; }
        public string Message { get; set; }
    }
}
