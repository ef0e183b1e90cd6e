using ServiceModel.Enumerations;

namespace ServiceModel.Model
{
    public class PanelActionRights
    {
        public PanelActionRights(PanelActions action) : this(action, false)
        {
        }

        public PanelActionRights(PanelActions action, bool isAuthorized)
        {
            Action = action;
            IsAuthorized = isAuthorized;
        }

        public PanelActions Action { get; private set; }
        public bool IsAuthorized { get; set; }
    }
}
