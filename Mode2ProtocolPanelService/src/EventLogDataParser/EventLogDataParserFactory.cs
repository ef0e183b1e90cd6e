/*
 * Picks an event log parser for a panel product: three product ids share the Amax parser, five get
 * a Solution Series parser built with the panel UId, and any other id throws.
 */
using ServiceModel.Enumerations;
using Ixdalin.Core.Enumerations;
using ServiceModel.Interfaces;
using System.IO;

namespace Mode2Protocol.PanelService.EventLogDataParser
{
    public static class EventLogDataParserFactory
    {
        public static IEventLogDataParser Make(ProductIds productId, string UId)
        {
            switch (productId)
            {
                case ProductIds.Amax: // Amax does not uses panel uid
                case ProductIds.Conettix:
                case ProductIds.FPD7024:
                    return new AmaxEventLogDataParser();

                // Only this group passes UId on; the Amax group ignores it.
                case ProductIds.B4512:
                case ProductIds.B5512:
                case ProductIds.B9512G:
                case ProductIds.B8512G:
                case ProductIds.D9412Gv4:
                    return new SolutionSeriesEventLogDataParser(UId);
                default:
                    // Callers get a parser or an exception, never null.
                    throw new InvalidDataException(string.Format("Unsupported productId {0}", productId));
            }
        }
    }
}
