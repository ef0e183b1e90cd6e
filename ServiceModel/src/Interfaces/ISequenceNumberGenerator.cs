namespace ServiceModel.Interfaces
{
    public interface ISequenceNumberGenerator
    {
        int NextSequenceNumber { get; }
        int LastUsedSequenceNumber { get; }
    }
}
