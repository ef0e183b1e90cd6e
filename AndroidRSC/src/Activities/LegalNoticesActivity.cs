using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using BrivaTia.Model.Models;

namespace AndroidRSC.Activities
{
    /// <summary>
    /// Shows the legal notices of the app and of the libraries it ships.
    /// </summary>
    [Activity(Label = "@string/legal_notices", Theme = "@style/IxdalinTheme")]
    public class LegalNoticesActivity : AppCompatActivityBase, View.IOnClickListener
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SupportActionBar.Title = GetString(Resource.String.legal_notices);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.back);
            Toolbar.SetNavigationOnClickListener(this);
            FindViewById<TextView>(Resource.Id.legalNoticesText).Text = LicenseStore.LegalText;
        }

        protected override int LayoutResource => Resource.Layout.legal_notices;

        public void OnClick(View v)
        {
            OnBackPressed();
        }
    }
}
