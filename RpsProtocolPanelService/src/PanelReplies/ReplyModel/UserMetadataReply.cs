using System.Text;

namespace RpsProtocol.PanelService.PanelReplies.ReplyModel
{
    /// <summary>
    /// One user's name bytes, padded with spaces or zeros.
    /// </summary>
    public class UserMetadataReply
    {
        public UserMetadataReply(int userNumber, byte[] nameBytes)
        {
            UserNumber = userNumber;
            UserName = Encoding.GetEncoding("iso-8859-1").GetString(nameBytes).TrimEnd(' ', '\0');
        }

        public int UserNumber { get; private set; }
        public string UserName { get; private set; }
    }
}
