namespace ServiceModel.Enumerations
{
    public enum MessageCategories
    {
        Alarm,
        SystemTroubles,
        AreaStatusChanges
    }
}
