/*
 * Edits a participant's name and e-mail. OnCreateView inflates the layout, prefills the fields
 * from the participant passed to the constructor and picks the button caption from _isManaging.
 * OnSaveClicked validates both fields and builds a new VisitParticipant from the trimmed text. It
 * then either raises the capture event at once, or awaits Visit.InviteParticipant under a progress
 * view and raises the invite event only on success. An exception is logged and no event is raised.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Mobile.Android.UIUtilities;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.DOL.Common;
using Mobile.Util.Common.Logging;
using Mobile.Util.Common.Validation;

namespace Mobile.Android
{
    /// <summary>
    /// The participant editor: name and e-mail fields, filled from the participant handed in, and
    /// one button. Managing a visit's participants, the button invites the person to that visit
    /// through the server and raises OnParticipantInvited; otherwise it hands the details back with
    /// OnParticipantCaptured. A field that fails its check shows its error and nothing is sent.
    /// </summary>
    public class ParticipantDetailsFragment : Fragment
    {
        /// <summary>
        /// Read only when _isManaging is true, as the visit the invitation is sent to.
        /// </summary>
        private readonly string _visitIdEncrypted;
        /// <summary>
        /// May be null, and then the fields start empty. It is read for the prefill only; the saved
        /// details go into a new object.
        /// </summary>
        private readonly VisitParticipant _participant;
        private readonly bool _isManaging;

        private EditText _txtName;
        private EditText _txtEmail;

        /// <summary>
        /// Handlers must be attached before the button is pressed. With none attached, the ?. calls
        /// below do nothing and the result is dropped.
        /// </summary>
        public event EventHandler OnParticipantInvited;
        public event ParticipantCapturedEventHandler OnParticipantCaptured;

        public ParticipantDetailsFragment(string visitIdEncrypted, VisitParticipant participant, bool isManaging)
        {
            _visitIdEncrypted = visitIdEncrypted;
            _participant = participant;
            _isManaging = isManaging;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.ParticipantDetailsFragment, container, false);

            _txtName = view.FindViewById<EditText>(Resource.Id.participantNameText);
            _txtEmail = view.FindViewById<EditText>(Resource.Id.participantEmailText);
            if (_participant != null)
            {
                _txtName.Text = _participant.ParticipantName;
                _txtEmail.Text = _participant.ParticipantEmail;
            }

            var btnSave = view.FindViewById<Button>(Resource.Id.participantSaveButton);
            // The caption matches the branch OnSaveClicked will take for the same _isManaging
            // value.
            btnSave.Text = Activity.GetString(_isManaging ? Resource.String.participant_invite_button : Resource.String.participant_add_button);
            // The lambda awaits OnSaveClicked, which catches its own exceptions, so nothing
            // escapes this async handler.
            btnSave.Click += async (object sender, EventArgs e) =>
            {
                await OnSaveClicked();
            };

            return view;
        }

        private async Task OnSaveClicked()
        {
            try
            {
                if (!ValidateFields())
                    return;

                // A fresh object holds the trimmed text, which leaves the participant handed to
                // the constructor unchanged.
                var participant = new VisitParticipant
                {
                    ParticipantName = _txtName.Text.Trim(),
                    ParticipantEmail = _txtEmail.Text.Trim()
                };

                if (!_isManaging)
                {
                    // Capture mode sends nothing to the server; the event carries only the name
                    // and e-mail.
                    OnParticipantCaptured?.Invoke(this, new ParticipantCapturedEventArgs
                    {
                        ParticipantName = participant.ParticipantName,
                        ParticipantEmail = participant.ParticipantEmail
                    });
                    return;
                }

                ServiceResponse response;
                using (new ProgressView(Activity, Activity.GetString(Resource.String.progress_please_wait), Activity.GetString(Resource.String.participant_inviting)))
                {
                    // A refused invite comes back through response.Successful and its Messages; an
                    // exception thrown here goes to the catch below.
                    response = await Visit.InviteParticipant(_visitIdEncrypted, participant);
                }

                if (response.Successful)
                    OnParticipantInvited?.Invoke(this, EventArgs.Empty);
                else
                    MessageAlert.ShowAlertOKForErrorCode(Activity, Resource.String.participant_invite_failed_title, response.Messages);
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Failed to save participant");
            }
        }

        /// <summary>
        /// Checks every field, so each shows its own error at once; a valid field's error is cleared.
        /// </summary>
        private bool ValidateFields()
        {
            // Both results are stored in locals first. Writing ShowValidation(...) &&
            // ShowValidation(...) would skip the e-mail check, and its error, whenever the name
            // fails.
            var nameValid = ShowValidation(_txtName, Visit.ValidateParticipantName(_txtName.Text));
            var emailValid = ShowValidation(_txtEmail, Visit.ValidateParticipantEmail(_txtEmail.Text));
            return nameValid && emailValid;
        }

        private bool ShowValidation(EditText field, ValidationContainer container)
        {
            // Only the first message of an invalid result is shown on the field.
            field.Error = container.IsValid ? null : UIHelper.GetValidationText(Activity, container.Messages[0]);
            return container.IsValid;
        }
    }
}
