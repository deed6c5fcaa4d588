using System.Linq;
using Android.App;
using Android.Content;
using Android.Views.InputMethods;
using Mobile.Android.UIUtilities;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.Util.Common.Validation;
using Newtonsoft.Json;

namespace Mobile.Android
{
    /// <summary>
    /// Screen-to-screen steps the app's activities share.
    /// </summary>
    public static class UIHelper
    {
        public static void HideSoftKeyboard(Activity activity)
        {
            var view = activity.CurrentFocus;
            if (view != null)
            {
                var inputManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
            }
        }

        /// <summary>
        /// Shows the rules the value breaks under the given title; true when it breaks none.
        /// </summary>
        public static bool DisplayValidationError(Activity activity, ValidationContainer validation, int titleId)
        {
            if (validation.IsValid)
                return true;

            MessageAlert.ShowAlertOk(activity, activity.GetString(titleId),
                string.Join("\n", validation.Messages.Select(m => GetValidationText(activity, m))));
            return false;
        }

        /// <summary>
        /// The string resource named by the message's code, else the message's own text.
        /// </summary>
        public static string GetValidationText(Context context, ValidationMessage message)
        {
            var id = context.Resources.GetIdentifier(message.Code, "string", context.PackageName);
            return id != 0 ? context.GetString(id) : message.Text;
        }

        /// <summary>
        /// Opens the signed-in home screen in place of the login screen, handing on the scheduled
        /// visit to join and the link's flag.
        /// </summary>
        public static void NavigateToHome(Activity activity, string scheduledVisitIdEncrypted, string flagName)
        {
            var intent = new Intent(activity, typeof(HomeActivity));
            intent.SetFlags(ActivityFlags.ClearTop);
            if (scheduledVisitIdEncrypted != null)
                intent.PutExtra(ApplicationSession.EXTRA_PATIENT_VISIT_ID_ENCRYPTED, scheduledVisitIdEncrypted);
            if (flagName != null)
                intent.PutExtra(flagName, true);
            activity.StartActivity(intent);
            activity.Finish();
        }

        public static void ShowHelpWebViewActivity(Activity activity)
        {
            activity.StartActivity(typeof(HelpWebViewActivity));
        }

        /// <summary>
        /// Opens the exam room for a visit the user joins as an invited participant.
        /// </summary>
        public static void StartParticipantEvisit(Visit visit)
        {
            var intent = new Intent(Application.Context, typeof(ExamRoomActivity));
            intent.SetFlags(ActivityFlags.NewTask);
            intent.PutExtra(ApplicationSession.EXTRA_PATIENT_VISIT, JsonConvert.SerializeObject(visit));
            Application.Context.StartActivity(intent);
        }
    }
}
