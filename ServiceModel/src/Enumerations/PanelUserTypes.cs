namespace ServiceModel.Enumerations
{
    /// <summary>
    /// User type byte an Rps session logs in with.
    /// </summary>
    public enum PanelUserTypes
    {
        App = 0,
        Master = 1
    }
}
