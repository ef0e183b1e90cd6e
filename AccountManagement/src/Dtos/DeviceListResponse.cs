using System.Collections.Generic;

namespace AccountManagement.Dtos
{
    public class DeviceListResponse : BaseRestResponse
    {
        public List<DeviceResult> Result { get; set; } = new List<DeviceResult>();
    }

    public class DeviceResult
    {
        public string UId { get; set; }
        public string Nickname { get; set; }
    }
}
