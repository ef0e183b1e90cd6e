/*
 * Builds AppCompat alert dialogs on a given context: a one-button notice, a two-button prompt, and
 * a confirm dialog whose OK button runs work off the UI thread. ShowAlertWithAsyncWork builds and
 * shows its dialog on the activity's UI thread. On OK it hands the task to
 * HandleWorkInBackgroundAsync, which runs it on the thread pool. The result, or an error toast, is
 * then marshalled back to the UI thread.
 */
using Android.App;
using Android.Content;
using Android.Widget;
using System;
using System.Threading.Tasks;
using AndroidX.AppCompat.App;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace AndroidRSC.Helpers
{
    public static class DialogHelpers
    {
        /// <summary>
        /// The style is a theme resource id passed to the builder; the default 0 lets the builder
        /// resolve the dialog theme from the context.
        /// </summary>
        public static void ShowAlert(Context context, string title, string message, string buttonText, int style = 0)
        {

            AlertDialog.Builder alert = new AlertDialog.Builder(context, style);
            alert.SetTitle(title);
            alert.SetMessage(message);
            // The handler does nothing; pressing the button simply closes the dialog.
            alert.SetPositiveButton(buttonText, (senderAlert, args) =>
            {
                return;
            });
            alert.Show();
        }

        public static bool ShowPrompt(Context context, string title, string message, string positiveButtonText, string negativeButtonText, int style)
        {
            bool response = false;
            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetTitle(title);
            alert.SetMessage(message);
            // Each button handler writes the shared local captured by the lambda: true for the
            // positive button, false for the negative one.
            alert.SetPositiveButton(positiveButtonText, (senderAlert, args) =>
            {
                response = true;
                return;
            });

            alert.SetNegativeButton(negativeButtonText, (senderAlert, args) =>
            {
                response = false;
                return;
            });

            alert.Show();
            return response;
        }

        public static void ShowAlertWithAsyncWork<T>( Context context,int style, string title, string message, Func<Task<T>> backgroundTask, Action<T> onResult, string okText = "OK", string cancelText = "Cancel")
        {
            // The cast yields null for any context that is not an Activity, and RunOnUiThread
            // below needs an Activity.
            var activity = context as Activity;
            if (activity == null || activity.IsFinishing)
                return; // Prevent dialog creation if activity isn't valid

            // Posting to the UI thread lets callers invoke this from a background thread, since
            // the builder and Show must run on the UI thread.
            activity.RunOnUiThread(() =>
            {
                var builder = new AlertDialog.Builder(activity, style);
                // SetCancelable(true) lets the back key or an outside tap dismiss the dialog
                // without running the task, the same as Cancel.
                builder.SetTitle(title)
                       .SetMessage(message)
                       .SetCancelable(true)
                       .SetPositiveButton(okText, async (sender, args) =>
                       {
                           // The async handler returns at its first await, so the dialog closes
                           // while the work continues; the result arrives later through onResult.
                           await HandleWorkInBackgroundAsync(activity, backgroundTask, onResult);
                       });

                builder.SetNegativeButton(cancelText, (sender, args) =>
                {
                });

                builder.Show();
            });
        }

        private static async Task HandleWorkInBackgroundAsync<T>(Activity activity, Func<Task<T>> backgroundTask, Action<T> onResult)
        {
            try
            {
                // Task.Run with a Func<Task<T>> runs the delegate on the thread pool and unwraps
                // the inner task, so result is the T itself and a failure is rethrown here.
                var result = await Task.Run(backgroundTask);

                // onResult runs on the UI thread so it can touch views; a null onResult is
                // skipped.
                activity.RunOnUiThread(() =>
                {
                    onResult?.Invoke(result);
                });
            }
            catch (Exception ex)
            {
                // Any exception becomes a long toast of "Error: " plus its message rather than
                // escaping to the async button handler.
                activity.RunOnUiThread(() =>
                {
                    Toast.MakeText(activity, "Error: " + ex.Message, ToastLength.Long).Show();
                });
            }
        }
    }
}
