using System;
using Android.App;
using Android.Content;
using Android.OS;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.Util.Common.Logging;

namespace Mobile.Android
{
    /// <summary>
    /// The signed-in home screen; it lists what it was handed, and a tapped notification's type
    /// and visit lead on to that visit.
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar")]
    public class HomeActivity : ExtrasActivity
    {
        protected override int TitleId => Resource.String.title_home;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // A recreated screen was handed its notification before.
            if (bundle == null)
                OpenNotification();
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            OpenNotification();
        }

        /// <summary>
        /// Does what the in-app dialog does for the same push: the doctor-ready visit starts when
        /// it is one of the user's active visits, and a summary or diagnostic order opens the
        /// discharge screen.
        /// </summary>
        private async void OpenNotification()
        {
            try
            {
                var type = (NotificationType)Intent.GetIntExtra(ApplicationSession.EXTRA_NOTIF_TYPE, (int)NotificationType.None);
                string visitId = Intent.GetStringExtra(ApplicationSession.EXTRA_NOTIF_ENCRYPTED_VISIT_ID);
                switch (type)
                {
                    case NotificationType.DoctoryIsReady:
                        var visit = User.Instance.ActiveVisits?.Find(p => p.PatientVisitIdEncrypted == visitId);
                        if (visit != null)
                        {
                            visit.ShowProviderReadyPrompt = true;
                            await UIHelper.StartEvisit(this, visit);
                        }
                        else
                        {
                            Logger.Instance.Info("Notification - Unable to find the requested visit");
                        }
                        break;
                    case NotificationType.ViewDischarge:
                    case NotificationType.DiagnosticResultReady:
                    case NotificationType.DiagnosticOrderReady:
                        UIHelper.LaunchDischargeActivity(this, visitId);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Opening the tapped notification failed");
            }
        }
    }
}
