namespace ServiceModel.Interfaces
{
    /// <summary>
    /// Decodes text bytes read from a panel.
    /// </summary>
    public interface IByteEncoder
    {
        string GetString(byte[] bytes);
    }
}
