namespace ServiceModel.Enumerations
{
    public enum EncryptionTypes
    {
        PassThru,
        DiffieHellman,
        RijndaelPackage
    }
}
