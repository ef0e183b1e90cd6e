/*
 * One entry of a navigation drawer: a title, an id, an image id and an optional counter.
 */
namespace AndroidRSC.Model
{
    public class NavigationDrawerItem
    {
        public NavigationDrawerItem()
        {

        }

        /// <summary>
        /// Chains to the four-argument constructor with the counter hidden.
        /// </summary>
        public NavigationDrawerItem(string title, int id, int imageId) : this(title, id, imageId, false)
        {
        }

        public NavigationDrawerItem(string title, int id, int imageId, bool isCounterVisible)
        {
            Title = title;
            Id = id;
            ImageId = imageId;
            IsCounterVisible = isCounterVisible;
        }

        public bool IsCounterVisible { get; set; }
        public int ImageId { get; set; }
        public int Id { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Count is text rather than a number, and no constructor sets it.
        /// </summary>
        public string Count { get; set; }
    }
}
