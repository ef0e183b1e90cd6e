/*
 * Drawer menu adapter that shows each item with an image, a title and an optional counter. Items
 * are filtered to non-negative Ids and sorted by Id.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidRSC.Model;

namespace AndroidRSC.Adapters
{
    public class NavigationDrawerListAdapter : BaseAdapter<NavigationDrawerItem>
    {
        private readonly Activity _context;
        private List<NavigationDrawerItem> _items;

        public NavigationDrawerListAdapter(Activity context, List<NavigationDrawerItem> items)
        {
            _context = context;
            // Items with a negative Id are hidden, and the rest follow Id order rather than list
            // order; for example, Ids 3, -1, 0 show as 0 then 3. ToList builds a new list, so the
            // caller's list is left as it was.
            _items = items
                .Where(i => i.Id >= 0)
                .OrderBy(i => i.Id)
                .ToList();
        }

        public void UpdateData(List<NavigationDrawerItem> items)
        {
            _items = items
                .Where(i => i.Id >= 0)
                .OrderBy(i => i.Id)
                .ToList();
            // Replaces the items using the same filter and sort, then redraws the drawer.
            NotifyDataSetChanged();
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            var item = _items[position];

            if (view == null)
            {
                view = _context.LayoutInflater.Inflate(Resource.Layout.NavigationDrawListRow, null);
            }

            view.FindViewById<ImageView>(Resource.Id.navListRowImage).SetImageResource(item.ImageId);
            view.FindViewById<TextView>(Resource.Id.alarmEventPriorityName).Text = item.Title;
            // Gone, unlike Invisible, frees the counter's space. Earlier text stays on a recycled
            // row while its counter is hidden.
            if (item.IsCounterVisible)
            {
                view.FindViewById<TextView>(Resource.Id.navListRowCounter).Text = item.Count;
                view.FindViewById<TextView>(Resource.Id.navListRowCounter).Visibility = ViewStates.Visible;
            }
            else
            {
                view.FindViewById<TextView>(Resource.Id.navListRowCounter).Visibility = ViewStates.Gone;
            }

            return view;
        }

        public override int Count => _items.Count;

        public override NavigationDrawerItem this[int position] => _items[position];
    }
}
