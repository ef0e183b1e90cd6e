namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Authority code sent with the area authorities request (0x25).
    /// </summary>
    public enum AuthorityTypes
    {
        Events = 1,
        EvenAreasOnly = 2
    }
}
