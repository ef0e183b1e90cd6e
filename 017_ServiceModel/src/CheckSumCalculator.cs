using ServiceModel.Interfaces;

namespace ServiceModel
{
    public class CheckSumCalculator : ICheckSumCalculator
    {
    }
}
