namespace ServiceModel.Enumerations
{
    /// <summary>
    /// Output action code sent with the output permission request (0x0B).
    /// </summary>
    public enum OutputActions
    {
        OutputControl = 1,
        ActivateDeactivateOutput = OutputControl,
        On = OutputControl
    }
}
