namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Panel language word: high byte 0x08 (eight-bit text), low byte the ISO-8859 part of its
    /// character set.
    /// </summary>
    public enum Languages
    {
        Unknown = 0,
        English = 0x080F,
        Greek = 0x0807
    }
}
