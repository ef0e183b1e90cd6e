namespace AccountManagement.Dtos
{
    public class BaseRestResponse
    {
        public TutkResponseCode TutkResponseCode { get; set; } = new TutkResponseCode();
        public string Message { get; set; }

        public override string ToString()
        {
            return $"{TutkResponseCode}, {nameof(Message)}: {Message}";
        }
    }

    public class RegisterUserRestResponse : BaseRestResponse { }
    public class ResetPasswordRestResponse : BaseRestResponse { }
    public class ChangePasswordRestResponse : BaseRestResponse { }
    public class AddDeviceRestResponse : BaseRestResponse { }
    public class UpdateDeviceRestResponse : BaseRestResponse { }
    public class RemoveDeviceRestResponse : BaseRestResponse { }

    internal class LoginRestResponse : BaseRestResponse
    {
        public string Token { get; set; }
    }
}
