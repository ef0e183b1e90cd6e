/*
 * Base activity that inflates the layout each subclass names through LayoutResource. When that
 * layout holds a toolbar, it installs the toolbar as the action bar with an up button.
 */
using System.Reflection;
using Android.Content.Res;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using log4net;

namespace AndroidRSC.Activities
{
    public abstract class AppCompatActivityBase : AppCompatActivity
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        protected abstract int LayoutResource { get; }
        public Toolbar Toolbar { get; set; }

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(LayoutResource);
            Toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            // A layout without a toolbar leaves Toolbar null and gets no action bar setup.
            if (Toolbar != null)
            {
                SetSupportActionBar(Toolbar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);
            }
        }

        protected int ActionBarIcon
        {
            // Write-only, and it needs Toolbar to have been found by OnCreate first.
            set
            {
                Toolbar.SetNavigationIcon(value);
            }
        }

    }
}
