namespace ServiceModel.Interfaces
{
    public interface ICheckSumCalculator
    {
    }
}
