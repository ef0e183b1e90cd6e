/*
 * Holds the pager's fragments and their titles in two lists kept in step by index. Titles are
 * returned as Java strings for the tab strip.
 */
using System.Collections.Generic;
using AndroidX.Fragment.App;
using Java.Lang;

namespace AndroidRSC.Adapters
{
    public class TabAdapter : FragmentPagerAdapter
    {
        private readonly List<Fragment> _fragments = new List<Fragment>();
        private readonly List<string> _fragmentTitles = new List<string>();

        public TabAdapter(FragmentManager fm)
            : base(fm)
        {
        }

        /// <summary>
        /// Adding the fragment and its title together gives both the same index, which GetItem and
        /// GetPageTitleFormatted rely on.
        /// </summary>
        public void AddFragment(Fragment fragment, string title)
        {
            _fragments.Add(fragment);
            _fragmentTitles.Add(title);
        }

        public override Fragment GetItem(int position)
        {
            return _fragments[position];
        }

        public override int Count
        {
            get { return _fragments.Count;}
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(_fragmentTitles[position]);
        }
    }
}
