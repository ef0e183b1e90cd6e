namespace ServiceModel.Model
{
    /// <summary>
    /// A user the panel accepted, with the user index it reported for the passcode.
    /// </summary>
    public class AuthenticatedUser
    {
        public AuthenticatedUser(string passcode, int userIndex)
        {
            Passcode = passcode;
            UserIndex = userIndex;
        }

        public string Passcode { get; private set; }
        public int UserIndex { get; private set; }
    }
}
