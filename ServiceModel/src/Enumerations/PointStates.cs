/*
 * Point states, implicitly numbered zero to three.
 */
namespace ServiceModel.Enumerations
{
    public enum PointStates
    {
        /// <summary>
        /// Zero, so unset values read as Active, not Unknown.
        /// </summary>
        Active,
        Forced,
        Bypassed,
        Unknown
    }
}
