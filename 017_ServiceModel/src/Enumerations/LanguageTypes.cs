namespace ServiceModel.Enumerations
{
    /// <summary>
    /// No explicit values, so Primary is 0 and Secondary is 1; reordering changes stored values.
    /// </summary>
    public enum LanguageTypes
    {
        Primary,
        Secondary,
    }
}
