using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Mobile.DOL.Common;
using Mobile.Util.Common.Localization;

namespace Mobile.Android.UIUtilities
{
    /// <summary>
    /// One-call alerts: OK alerts, alerts for a service reply's messages and Yes/No questions.
    /// </summary>
    public static class MessageAlert
    {
        public static void ShowAlertOk(Context context, string title, string message, Action onOk = null)
        {
            var alert = new Alert(context, title, message);
            alert.SetPositiveButton(context.GetString(Resource.String.screen_inactivity_logout_ok_response), onOk);
            alert.SetCancelable(false);
            Show(context, alert);
        }

        public static void ShowAlertOk(Context context, int titleId, int messageId, Action onOk = null)
        {
            ShowAlertOk(context, context.GetString(titleId), context.GetString(messageId), onOk);
        }

        public static void ShowAlertOKForErrorCode(Context context, string title, List<ResponseMessage> messages, Action onOk = null)
        {
            ShowAlertOk(context, title, GetMessageText(context, messages), onOk);
        }

        public static void ShowAlertOKForErrorCode(Context context, int titleId, List<ResponseMessage> messages, Action onOk = null)
        {
            ShowAlertOKForErrorCode(context, context.GetString(titleId), messages, onOk);
        }

        /// <summary>
        /// A question with Yes and No buttons; Yes runs onYes, No only closes it.
        /// </summary>
        public static void ShowAlertYesNo(Context context, string title, string message, Action onYes)
        {
            var alert = new Alert(context, title, message);
            alert.SetPositiveButton(Localize.ButtonYes.t(context), onYes);
            alert.SetNegativeButton(Localize.ButtonNo.t(context), null);
            alert.SetCancelable(false);
            Show(context, alert);
        }

        /// <summary>
        /// Shows the alert on the activity's UI thread, where a dialog must be shown.
        /// </summary>
        private static void Show(Context context, Alert alert)
        {
            if (context is Activity activity)
                activity.RunOnUiThread(() => alert.Show());
            else
                alert.Show();
        }

        /// <summary>
        /// One line per message: the string resource named by its code, else the service's own
        /// texts, else the code.
        /// </summary>
        public static string GetMessageText(Context context, List<ResponseMessage> messages)
        {
            if (messages == null || messages.Count == 0)
                return context.GetString(Resource.String.dialog_message_default_error);

            return string.Join("\n", messages.Select(m =>
            {
                var id = context.Resources.GetIdentifier(m.Code, "string", context.PackageName);
                if (id != 0)
                    return context.GetString(id);
                if (m.Messages != null && m.Messages.Count > 0)
                    return string.Join(" ", m.Messages);
                return m.Code;
            }));
        }
    }
}
