/*
 * Numbers application protocols from zero; the lowercase names alias three values.
 */
namespace ServiceModel.Enumerations
{
    public enum ApplicationProtocols
    {
        RPS = 0,
        Mode1 = 1,
        Mode2 = 2,
        RemoteControlDemo = 3,
        rps = RPS,
        mode2 = Mode2,
        demo = RemoteControlDemo
    }
}
