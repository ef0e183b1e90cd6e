using System.Collections.Generic;
using ServiceModel.Enumerations;

namespace AccountManagement.Dtos
{
    public class RegisterMobileDeviceRequest : BaseRestPushRequest
    {
        public string Language { get; set; }
        public string RegistrarDeviceToken { get; set; }

        internal override string Command => "client";

        internal override Dictionary<string, object> Parameters()
        {
            var p = base.Parameters();
            p["lang"] = Language;
            p["token"] = RegistrarDeviceToken;
            return p;
        }
    }

    public class RegisterPanelRequest : BaseRestPushRequest
    {
        public RegisterPanelRequest(string panelUId)
        {
            PanelUId = panelUId;
        }

        public string PanelUId { get; set; }

        internal override string Command => "device";

        internal override Dictionary<string, object> Parameters()
        {
            var p = base.Parameters();
            p["uid"] = PanelUId;
            return p;
        }

        public override string ToString()
        {
            return $"{base.ToString()}, {nameof(PanelUId)}: {PanelUId}";
        }
    }

    public class MapPanelToMobileDeviceRequest : BaseRestPushRequest
    {
        public MapPanelToMobileDeviceRequest(string panelUId, EventCategories eventCategories, string soundFile)
        {
            PanelUId = panelUId;
            EventCategories = eventCategories;
            SoundFile = soundFile;
        }

        public string PanelUId { get; set; }
        public EventCategories EventCategories { get; set; }
        public string SoundFile { get; set; }
        public int Interval { get; set; }
        public string Format { get; set; }

        internal override string Command => "mapping";

        internal override Dictionary<string, object> Parameters()
        {
            var p = base.Parameters();
            p["uid"] = PanelUId;
            p["eventtype"] = EventCategories.ToTutkString();
            p["sound"] = SoundFile;
            p["interval"] = Interval;
            p["format"] = Format;
            return p;
        }

        public override string ToString()
        {
            return $"{base.ToString()}, {nameof(PanelUId)}: {PanelUId}, {nameof(EventCategories)}: {EventCategories}, {nameof(SoundFile)}: {SoundFile}";
        }
    }

    public class UnmapPanelFromMobileDeviceRequest : BaseRestPushRequest
    {
        public UnmapPanelFromMobileDeviceRequest(string panelUId)
        {
            PanelUId = panelUId;
        }

        public string PanelUId { get; set; }

        internal override string Command => "rm_mapping";

        internal override Dictionary<string, object> Parameters()
        {
            var p = base.Parameters();
            p["uid"] = PanelUId;
            return p;
        }

        public override string ToString()
        {
            return $"{base.ToString()}, {nameof(PanelUId)}: {PanelUId}";
        }
    }

    public class SyncMappingRequest : BaseRestPushRequest
    {
        public SyncMappingRequest(List<string> panelUIdList)
        {
            PanelUIdList = panelUIdList;
        }

        public List<string> PanelUIdList { get; set; }

        internal override string Command => "mapsync";

        internal override Dictionary<string, object> Parameters()
        {
            var p = base.Parameters();
            p["map"] = string.Join(",", PanelUIdList);
            return p;
        }
    }

    public class EventPushRequest : BaseRestPushRequest
    {
        internal override string Command => "event";
    }
}
