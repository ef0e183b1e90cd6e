/*
 * Maps a product identifier to the event-log parser for its product family, building a new parser
 * on every call.
 */
using Ixdalin.Core.Enumerations;
using ServiceModel.Interfaces;
using System.IO;

namespace ServiceModel.EventLogDataParser
{
    public static class EventLogDataParserFactory
    {
        public static IEventLogDataParser Make(ProductIds productId)
        {
            switch (productId)
            {
                // Three variants share one parser.
                case ProductIds.AmaxLc5000Standard:
                case ProductIds.AmaxLc5000Compact:
                case ProductIds.AmaxLc5000Smart:
                    return new AmaxEventLogDataParser();

                case ProductIds.Solution:
                case ProductIds.Bracket:
                case ProductIds.SolutionLc5000:
                    return new SolutionSeriesEventLogDataParser();

                // Any other ProductIds value lands here and throws InvalidDataException instead of
                // getting a fallback parser, so a product with no case above cannot be parsed.
                default:
                    throw new InvalidDataException(string.Format("Unsupported productId {0}", productId));
            }
        }
    }
}
