/*
 * Reduces a sequence of entity texts to a single TextCrc checksum.
 */
using System.Collections.Generic;
using ServiceModel.Model;

namespace Mode2Protocol.PanelService.Interfaces
{
    public interface ITextCrcCalculator
    {
        TextCrc Calculate(IEnumerable<string> entityTexts);
    }
}
