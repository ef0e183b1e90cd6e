using ServiceModel;
using ServiceModel.Enumerations;
using ServiceModel.Interfaces;

namespace Mode2Protocol.PanelService
{
    public static class ByteEncoderFactory
    {
        /// <summary>
        /// Greek panels need ISO-8859-7; every other language, including unlisted ones, falls
        /// through to ISO-8859-15.
        /// </summary>
        public static IByteEncoder GetEncoder(Languages language)
        {
            switch (language)
            {
                case Languages.Greek:
                    return new GreekBigAsciiByteEncoder("ISO-8859-7");
                default:
                    return new AmaxBigAsciiByteEncoder("ISO-8859-15");
            }
        }
    }
}
