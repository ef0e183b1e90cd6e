using Ixdalin.Core.Enumerations;
using RpsProtocol.PanelService.Interfaces;
using ServiceModel.Interfaces;

namespace RpsProtocol.PanelService.FirmwareDrivers
{
    public static class FirmwareDriverFactory
    {
        /// <summary>
        /// D9412GV3Rps, Gv3U9480Rps and Solution2000 share one frame format; the reply classes
        /// accept each model's block sizes.
        /// </summary>
        public static IFirmwareDriver GetFirmwareDriver(ProductIds productId, IConnection connection, IEncodingService encodingService, ISequenceNumberGenerator sequenceNumberGenerator, ISessionLog sessionLog, string rpsPasscode)
        {
            return new RpsFirmwareDriver(connection, encodingService, sequenceNumberGenerator, sessionLog);
        }
    }
}
