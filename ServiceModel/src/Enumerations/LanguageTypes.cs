/*
 * Names two languages; English, at zero, is the default value.
 */
namespace ServiceModel.Enumerations
{
    public enum LanguageTypes
    {
        English = 0,
        SecondLanguage = 1,
    }
}
