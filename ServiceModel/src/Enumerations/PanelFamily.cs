namespace ServiceModel.Enumerations
{
    public enum PanelFamily
    {
        Gen3,
        S4,
        Magellan
    }
}
