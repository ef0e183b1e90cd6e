using System.Collections.Generic;
using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    public class UnbypassPointsEventStatus
    {
        public ActionResults ActionResult { get; set; }
        public List<int> AttemptedPoints { get; set; }
    }
}
