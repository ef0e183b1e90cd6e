/*
 * Base for replies; ReplyType tells callers which concrete reply they hold.
 */
using Mode2Protocol.PanelService.Enumerations;

namespace Mode2Protocol.PanelService.Interfaces
{
	public interface IPanelReply
	{
		PanelReplyTypes ReplyType { get; }
	}
}
