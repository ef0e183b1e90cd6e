/*
 * Row model for a pinned-header list: IsSection marks header rows, with list and section positions
 * and two text lines.
 */
using PRAPinnedListView;

namespace AndroidRSC.Model
{
    public class EventDetailHeaderModel : IHeaderModel
    {
        public bool IsSection { get; set; }
        public int ListPosition { get; set; }
        public int SectionPosition { get; set; }

        public string Text1 { get; set; }
        public string Text2 { get; set; }
    }
}
