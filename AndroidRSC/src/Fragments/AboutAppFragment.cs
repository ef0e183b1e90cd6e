using Android.OS;
using Android.Views;
using Android.Widget;
using BrivaTia.Model.Models;
using log4net;

namespace AndroidRSC.Fragments
{
    public class AboutAppFragment : RscFragmentBase
    {
        /// <summary>
        /// The version is kept in Arguments rather than in a field, so it is still there when
        /// Android re-creates the fragment from its saved arguments.
        /// </summary>
        public static AboutAppFragment NewInstance(string versionText)
        {
            var arguments = new Bundle();
            arguments.PutString("version", versionText);
            var aboutAppFragment = new AboutAppFragment { Arguments = arguments };
            return aboutAppFragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var versionText = Arguments.GetString("version");
            // Inflated with a null root, so layout parameters from the parent container are not
            // applied to the root view.
            var view = inflater.Inflate(Resource.Layout.aboutapp_layout, null);
            SupportActionBar.Title = Activity.GetString(Resource.String.MenuAbout);
            view.FindViewById<TextView>(Resource.Id.TextView_About_Header).Text = GetString(Resource.String.AboutHeader);
            view.FindViewById<TextView>(Resource.Id.TextView_About_Version).Text = versionText;
            view.FindViewById<TextView>(Resource.Id.TextView_About_Copyright).Text = GetString(Resource.String.AboutCopyright);
            view.FindViewById<TextView>(Resource.Id.TextView_About_Legal).Text = LicenseStore.LegalText;
            return view;
        }

        public override bool IsDetailFragment
        {
            get { return false; }
        }
    }
}
