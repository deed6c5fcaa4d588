/*
 * Turns each Firebase Cloud Messaging push into either a system notification or an in-app dialog.
 * OnMessageReceived logs the data payload and reads the MsgType, alert and PatientVisitIdEncrypted
 * keys. It drops the push when an exam room is active for DOCTOR_READY, or when no visit id
 * arrived. In the background, CreateNotification posts a notification whose tap opens HomeActivity
 * with the type and visit id as extras. In the foreground, the type picks a dialog helper, and any
 * exception during handling is caught and logged.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Support.V4.App;
using Firebase.Messaging;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.DOL.Common;
using Mobile.Util.Common.Logging;

namespace Mobile.Android {
    [Service]
    [IntentFilter(new[] {"com.google.firebase.MESSAGING_EVENT"})]
    public class MyFirebaseMessagingService : FirebaseMessagingService {
        // Each push type has its own id, so a new push of a type replaces the earlier one of that
        // type instead of stacking. The same id is used as the PendingIntent request code.
        public const int NOTIF_DOCTOR_READY_ID = 10000;
        public const int NOTIF_DISCHARGE_READY_ID = 10001;
        public const int NOTIF_DIAGNOSTIC_ORDER_READY = 10002;
        public const int NOTIF_DIAGNOSTIC_RESULT_READY = 10003;
        public const int NOTIF_INACTIVITY_LOGOUT = 20000;
        public const int NOTIF_INACTIVITY_WARNING = 20001;

        public override void OnMessageReceived(RemoteMessage message) {
            try {
                Logger.Instance.Info("FCM Push Start, ID = " + message.MessageId);
                if (message.Data != null && message.Data.Count > 0) {
                    Logger.Instance.Debug("FCM Data Start [");
                    foreach (var data in message.Data) {
                        Logger.Instance.Debug("   FCM key = " + data.Key + "  value = " + data.Value);
                    }
                    Logger.Instance.Debug("] FCM Data End");
                }
                // TryGetValue sets its out value to null when a key is missing, so later checks
                // must handle null rather than an empty string.
                var notifType = "";
                var notifText = "";
                var encryptedPatientVisitId = "";
                message.Data.TryGetValue("MsgType", out notifType);
                message.Data.TryGetValue("alert", out notifText);
                message.Data.TryGetValue("PatientVisitIdEncrypted", out encryptedPatientVisitId);
                Logger.Instance.Debug("FCM Push MsgType = " + notifType);
                Logger.Instance.Debug("FCM Push MsgText = " + notifText);
                Logger.Instance.Debug("FCM Push PatientVisitId = " + encryptedPatientVisitId);

                // A doctor-ready push is dropped while the user is already in the exam room.
                if (ZenraTiaApplication.IsExamRoomActive && notifType == "DOCTOR_READY") {
                    Logger.Instance.Info("FCM Push ignored.  User is currently participating in a visit.");
                    return;
                }

                // Both the notification extras and the dialog lookup need the visit id, so a push
                // without one stops here.
                if (string.IsNullOrWhiteSpace(encryptedPatientVisitId)) {
                    Logger.Instance.Error("FCM Push ignored.  Unable to determine what visit to connect to.");
                    return;
                }

                var prefs = new UserPreferences();

                if (!ZenraTiaApplication.IsAppInForeground) {
                    Logger.Instance.Debug("FCM - Creating Notification");
                    CreateNotification(notifText, notifType, encryptedPatientVisitId);
                } else {
                    Logger.Instance.Debug("FCM - Creating Pop-up");
                    // bring up a modal dialog of the notification if the app is in the foreground
                    switch (notifType) {
                        case "DIAGNOSTIC_ORDER_READY":
                            break;
                        case "DOCTOR_READY":
                            NotifyUserDoctorIsReady(encryptedPatientVisitId, notifText);
                            break;
                        case "DISCHARGE_READY":
                            NotifyUserDischargeIsReady(encryptedPatientVisitId, notifText);
                            break;
                        case "DIAGNOSTIC_RESULT_READY":
                            NotifyUserDischargeIsReady(encryptedPatientVisitId, notifText);
                            break;
                        default:
                            Logger.Instance.Info("Received unsupported notification type: {0}", notifType);
                            break;
                    }
                }
                Logger.Instance.Info("FCM Push End");
            } catch (Exception ex) {
                Logger.Instance.Error(ex, "FCM - Exception processing push notification");
            }
        }

        // The type string chooses the NotificationType extra, the notification id and the channel.
        // An empty or unknown type keeps None, id 0 and an empty channel. Example: DOCTOR_READY
        // gives id 10000 and cancels any ongoing-visit notification, and a tap opens HomeActivity
        // with DoctoryIsReady and the visit id.
        private void CreateNotification(string notifText, string notifType, string encryptedVisitId) {
            var notificationManager = (NotificationManager) GetSystemService(NotificationService);
            if (notificationManager == null) {
                Logger.Instance.Info("FCM Notification manager is null");
                return;
            }
            var notifId = 0;
            string notificationChannel = "";

            var intent = new Intent(this, typeof(HomeActivity));
            // With ClearTop and SingleTop, an existing HomeActivity receives the intent, and
            // activities above it are closed, instead of a second copy starting.
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);

            var notificationType = NotificationType.None;

            if (string.IsNullOrEmpty(notifType)) {
                notificationType = NotificationType.None;
            } else if (notifType.Equals("DOCTOR_READY")) {
                notificationType = NotificationType.DoctoryIsReady;
                notifId = NOTIF_DOCTOR_READY_ID;
                notificationChannel = GetString(Resource.String.notification_channel_email_video);

                // cancel previous ongoing visit notification, if any
                if (ZenraTiaApplication._ongoingVisitNotificationId != 0) {
                    notificationManager.Cancel(ZenraTiaApplication._ongoingVisitNotificationId);
                }
            } else if (notifType.Equals("DISCHARGE_READY")) {
                notificationType = NotificationType.ViewDischarge;
                notifId = NOTIF_DISCHARGE_READY_ID;
                notificationChannel = GetString(Resource.String.notification_channel_email_summary);
            } else if (notifType.Equals("DIAGNOSTIC_ORDER_READY")) {
                notificationType = NotificationType.DiagnosticOrderReady;
                notifId = NOTIF_DIAGNOSTIC_ORDER_READY;
                notificationChannel = GetString(Resource.String.notification_channel_promotional);
            } else if (notifType.Equals("DIAGNOSTIC_RESULT_READY")) {
                notificationType = NotificationType.DiagnosticResultReady;
                notifId = NOTIF_DIAGNOSTIC_RESULT_READY;
                notificationChannel = GetString(Resource.String.notification_channel_promo_defaul2);
            }

            Logger.Instance.Info("FCM Notification id: " + notifId);
            intent.PutExtra(ApplicationSession.EXTRA_NOTIF_TYPE, (int) notificationType);
            intent.PutExtra(ApplicationSession.EXTRA_NOTIF_ENCRYPTED_VISIT_ID, encryptedVisitId);

            // UpdateCurrent overwrites the extras of an existing PendingIntent with the same
            // request code. A tap on an older notification of one type therefore opens the newest
            // visit id.
            var pendingIntent = PendingIntent.GetActivity(ApplicationContext, notifId, intent, PendingIntentFlags.UpdateCurrent);

            // Auto-cancel removes the notification on tap. The vibrate pattern alternates wait and
            // buzz times in milliseconds: wait 1, buzz 200, pause 400, for three buzzes. The green
            // light blinks 500 ms on and 3000 ms off.
            var builder = new NotificationCompat.Builder(ApplicationContext)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent)
                .SetContentTitle(GetString(Resource.String.zenratia))
                .SetSmallIcon(Resource.Drawable.ic_notification_logo)
                .SetContentText(notifText)
                .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                .SetVibrate(new long[] {1, 200, 400, 200, 400, 200, 400})
                .SetLights(Color.Green.ToArgb(), 500, 3000);

            // Notification channels exist only from API 26, so the channel id is set only on those
            // versions.
            if ((int) Build.VERSION.SdkInt >= 26) {
                builder.SetChannelId(notificationChannel);
            }
            Logger.Instance.Info("FCM Built Notification");

            notificationManager.Notify(notifId, builder.Build());
        }

        // Finds the visit by encrypted id among the user's active visits and opens the dialog for
        // it. A null list or no match only logs.
        private void NotifyUserDoctorIsReady(string patientVisitIdEncrypted, string msg) {
            try {
                var user = User.Instance;
                var visit = user.ActiveVisits?.Find(p => p.PatientVisitIdEncrypted == patientVisitIdEncrypted);
                if (visit != null) {
                    UIHelper.LaunchNotificationDialogActivity(ApplicationContext, NotificationType.DoctoryIsReady, visit, msg);
                } else {
                    Logger.Instance.Info("FCM - Unable to find the requested visit");
                }
            } catch (Exception ex) {
                Logger.Instance.Error(ex, "FCM - Failed to start evisit");
            }
        }

        // No lookup is made here: a new PatientVisit holding just the encrypted id goes to the
        // dialog, so visits outside the active list still work.
        private void NotifyUserDischargeIsReady(string patientVisitIdEncrypted, string msg) {
            try {
                var visit = new PatientVisit();
                visit.PatientVisitIdEncrypted = patientVisitIdEncrypted;
                UIHelper.LaunchNotificationDialogActivity(ApplicationContext, NotificationType.ViewDischarge, visit, msg);
            } catch (Exception ex) {
                Logger.Instance.Error(ex, "FCM - Failed to show discharge ready dialog");
            }
        }
    }
}
