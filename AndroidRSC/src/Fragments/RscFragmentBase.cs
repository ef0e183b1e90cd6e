using Android.App;
using AndroidX.AppCompat.App;

namespace AndroidRSC.Fragments
{
    /// <summary>
    /// Base of the panel screens that ConnectedActivity shows in its content frame.
    /// </summary>
    public abstract class RscFragmentBase : Fragment
    {
        /// <summary>
        /// A detail screen is opened from another screen and goes on the back stack over it.
        /// </summary>
        public abstract bool IsDetailFragment { get; }

        protected ActionBar SupportActionBar => ((AppCompatActivity)Activity).SupportActionBar;
    }
}
