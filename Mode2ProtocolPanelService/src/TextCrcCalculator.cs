/*
 * Calculate returns a newly constructed TextCrc without enumerating the supplied entity texts.
 */
using Mode2Protocol.PanelService.Interfaces;
using ServiceModel.Model;
using System;
using System.Collections.Generic;

namespace Mode2Protocol.PanelService
{
    public class TextCrcCalculator : ITextCrcCalculator
    {
        public TextCrc Calculate(IEnumerable<String> entityTexts) => new TextCrc();
    }
}
