namespace ServiceModel.Interfaces
{
    public interface ICheckSumCalculator
    {
        ushort Calculate(byte[] data);
    }
}
