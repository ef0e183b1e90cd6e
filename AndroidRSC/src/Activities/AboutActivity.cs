using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidRSC.Model;
using BrivaTia.Model.Models;

namespace AndroidRSC.Activities
{
    [Activity(Label = "@string/AboutApp", Theme = "@style/IxdalinTheme")]
    public class AboutActivity : AppCompatActivityBase, View.IOnClickListener
    {
        protected override void OnCreate(Bundle bundle)
        {
            // The base call inflates the AboutScreen layout and sets up the toolbar, so the views
            // and SupportActionBar used below can be found only after it.
            base.OnCreate(bundle);
            var versionNumber = Intent.GetStringExtra(KeyStrings.Version);

            FindViewById<TextView>(Resource.Id.about_contact_details_company).Text = GetString(Resource.String.about_contact_details_company);
            FindViewById<TextView>(Resource.Id.about_version_number).Text = versionNumber;
            FindViewById<TextView>(Resource.Id.about_copyright).Text = GetString(Resource.String.about_copyright);
            FindViewById<TextView>(Resource.Id.about_license).Text = LicenseStore.LegalText;
            SupportActionBar.Title = GetString(Resource.String.AboutApp);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.back);
            // A tap on the navigation arrow reaches OnClick, which acts like the system Back
            // button.
            Toolbar.SetNavigationOnClickListener(this);
        }

        protected override int LayoutResource
        {
            get { return Resource.Layout.AboutScreen; }
        }

        public void OnClick(View v)
        {
            OnBackPressed();
        }
    }
}
