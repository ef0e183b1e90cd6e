using System.Collections.Generic;

namespace AccountManagement.Dtos
{
    public class GetUserDevicesRequest : BaseRestRequest
    {
        internal override string Method => "GET";
        internal override string Route => "device/list";

        internal override Dictionary<string, object> Parameters()
        {
            return new Dictionary<string, object>();
        }
    }

    public class AddDeviceRequest : BaseRestRequest
    {
        public AddDeviceRequest(Device device)
        {
            Device = device;
        }

        public Device Device { get; set; }

        internal override string Route => "device/add";

        internal override Dictionary<string, object> Parameters()
        {
            return new Dictionary<string, object> { { "uid", Device.UId }, { "nickname", Device.Name } };
        }

        public override string ToString()
        {
            return $"{nameof(AddDeviceRequest)}: {Device}";
        }
    }

    public class UpdateDeviceRequest : BaseRestRequest
    {
        public UpdateDeviceRequest(Device device)
        {
            Device = device;
        }

        public Device Device { get; set; }

        internal override string Method => "PUT";
        internal override string Route => "device/update";

        internal override Dictionary<string, object> Parameters()
        {
            return new Dictionary<string, object> { { "uid", Device.UId }, { "nickname", Device.Name } };
        }

        public override string ToString()
        {
            return $"{nameof(UpdateDeviceRequest)}: {Device}";
        }
    }

    public class RemoveDeviceRequest : BaseRestRequest
    {
        public RemoveDeviceRequest(string uId)
        {
            UId = uId;
        }

        public string UId { get; set; }

        internal override string Method => "DELETE";
        internal override string Route => "device/remove";

        internal override Dictionary<string, object> Parameters()
        {
            return new Dictionary<string, object> { { "uid", UId } };
        }

        public override string ToString()
        {
            return $"{nameof(RemoveDeviceRequest)}: {UId}";
        }
    }
}
