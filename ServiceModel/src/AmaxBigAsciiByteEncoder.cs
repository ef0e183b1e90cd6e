using System.Text;
using ServiceModel.Interfaces;

namespace ServiceModel
{
    /// <summary>
    /// Decodes panel text in the named 8-bit character set.
    /// </summary>
    public class AmaxBigAsciiByteEncoder : IByteEncoder
    {
        private readonly Encoding _encoding;

        static AmaxBigAsciiByteEncoder()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public AmaxBigAsciiByteEncoder(string encodingName)
        {
            _encoding = Encoding.GetEncoding(encodingName);
        }

        public string GetString(byte[] bytes)
        {
            return _encoding.GetString(bytes);
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", GetType().Name, _encoding.WebName);
        }
    }
}
