using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views.InputMethods;
using Mobile.Android.UIUtilities;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.DOL.Common;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.Util.Common.Localization;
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
        /// The string resource of this name, else the name itself.
        /// </summary>
        public static string GetStringResourceByName(Context context, string name)
        {
            var id = context.Resources.GetIdentifier(name, "string", context.PackageName);
            return id != 0 ? context.GetString(id) : name;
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
        /// Opens the waiting room of a visit the user has requested; the flag tells whether a
        /// provider of the patient's own health plan (not a Dorvora one) takes the visit.
        /// </summary>
        public static void LaunchWaitingRoomActivity(Activity activity, Visit visit, bool isClientProvider)
        {
            var intent = new Intent(activity, typeof(WaitingRoomActivity));
            intent.PutExtra(ApplicationSession.EXTRA_PATIENT_VISIT, JsonConvert.SerializeObject(visit));
            intent.PutExtra(WaitingRoomActivity.EXTRA_CLIENT_PROVIDER, isClientProvider);
            activity.StartActivity(intent);
        }

        /// <summary>
        /// Shows the notification dialog (AppDialogActivity) over whatever screen is in front.
        /// </summary>
        public static void LaunchNotificationDialogActivity(Context context, NotificationType type, PatientVisit visit, string message)
        {
            var intent = new Intent(context, typeof(AppDialogActivity));
            intent.SetFlags(ActivityFlags.NewTask);
            intent.PutExtra(ApplicationSession.EXTRA_NOTIF_TYPE, (int)type);
            intent.PutExtra(ApplicationSession.EXTRA_NOTIF_MSG, message);
            if (visit != null)
                intent.PutExtra(ApplicationSession.EXTRA_PATIENT_VISIT, JsonConvert.SerializeObject(visit));
            context.StartActivity(intent);
        }

        public static void LaunchDischargeActivity(Activity activity, string patientVisitIdEncrypted)
        {
            var intent = new Intent(activity, typeof(DischargeActivity));
            intent.PutExtra(ApplicationSession.EXTRA_PATIENT_VISIT_ID_ENCRYPTED, patientVisitIdEncrypted);
            activity.StartActivity(intent);
        }

        /// <summary>
        /// Asks the server to start the patient's visit, then opens its exam room; a refusal shows
        /// the server's messages, and the task completes once their alert is closed.
        /// </summary>
        public static async Task StartEvisit(Activity activity, PatientVisit patientVisit)
        {
            var visit = new Visit();
            StartPatientVisitResponse response;
            using (new ProgressView(activity, Localize.TextLoadingVisit.t(activity), Localize.TextPleaseWait.t(activity)))
            {
                response = await visit.StartPatientVisit(patientVisit);
            }
            if (response.Successful)
                StartParticipantEvisit(visit);
            else
            {
                var closed = new TaskCompletionSource<bool>();
                MessageAlert.ShowAlertOKForErrorCode(activity, Resource.String.TextAlertTitleDorvinixError, response.Messages, () => closed.SetResult(true));
                await closed.Task;
            }
        }

        /// <summary>
        /// Opens the exam room for a visit whose video credentials the server has given: one the
        /// user joins as an invited participant, or (from StartEvisit) the patient's own.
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
