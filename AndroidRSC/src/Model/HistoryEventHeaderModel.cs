/*
 * Row model for a pinned-header history list, carrying a message lookup key and its parameters
 * alongside two display text lines.
 */
using PRAPinnedListView;
using System.Collections.Generic;

namespace AndroidRSC.Model
{
    public class HistoryEventHeaderModel : IHeaderModel
    {
        public HistoryEventHeaderModel()
        {
            // Parameters starts as an empty list, so callers can add to it without a null check.
            Parameters = new List<string>();
        }

        public bool IsSection { get; set; }
        public int ListPosition { get; set; }
        public int SectionPosition { get; set; }

        public string Text1 { get; set; }

        public string MessageLookupKey { get; set; }

        public List<string> Parameters { get; set; }

        public string Text2 { get; set; }
    }
}
