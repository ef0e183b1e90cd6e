using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    public class OutputActionRights
    {
        public OutputActionRights(OutputActions action) : this(action, false)
        {
        }

        public OutputActionRights(OutputActions action, bool isAuthorized)
        {
            Action = action;
            IsAuthorized = isAuthorized;
        }

        public OutputActions Action { get; private set; }
        public bool IsAuthorized { get; set; }
    }
}
