namespace ServiceModel
{
    /// <summary>
    /// Panel text of Greek panels, in a Greek 8-bit character set.
    /// </summary>
    public class GreekBigAsciiByteEncoder : AmaxBigAsciiByteEncoder
    {
        public GreekBigAsciiByteEncoder(string encodingName) : base(encodingName)
        {
        }
    }
}
