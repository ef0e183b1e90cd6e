/*
 * Reply for a camera request that holds the camera number, its name and its live-viewer data, and
 * always reports CameraInfo as its reply type.
 */
using System.Reflection;
using log4net;
using Mode2Protocol.PanelService.Enumerations;
using Mode2Protocol.PanelService.Interfaces;
using Mode2Protocol.PanelService.Model;

namespace Mode2Protocol.PanelService.PanelReplies
{
    public class CameraInfoReply : IPanelReply
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public CameraInfoReply(int cameraNumber, string cameraName, CameraLiveViewerData cameraData)
        {
            CameraNumber = cameraNumber;
            CameraName = cameraName;
            CameraData = cameraData;
        }

        /// <summary>
        /// Setters are private, so these values are fixed once the constructor has set them.
        /// </summary>
        public int CameraNumber { get; private set; }

        public string CameraName { get; private set; }

        public CameraLiveViewerData CameraData { get; private set; }

        public PanelReplyTypes ReplyType
        {
            get { return PanelReplyTypes.CameraInfo; }
        }

        /// <summary>
        /// CameraData is formatted through its own ToString; string.Format writes a null name or
        /// null data as an empty string instead of throwing.
        /// </summary>
        public override string ToString()
        {
            return string.Format("CameraNumber: {0}, CameraName: {1}, CameraData: {2}, ReplyType: {3}", CameraNumber, CameraName, CameraData, ReplyType);
        }
    }
}
