using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.DOL.Common;
using Mobile.SAL.Common.DataTransferObjects.Response;
using Mobile.SAL.Common.ServiceAccess;
using Mobile.Util.Common.Validation;

namespace Mobile.BLL.Common.BusinessObjects
{
    /// <summary>
    /// A visit the app takes part in; the participant-token check fills it from the reply. Also
    /// invites participants to a visit the user manages, with the checks of what the user types.
    /// </summary>
    public class Visit
    {
        public PatientVisit PatientVisit { get; set; }
        public VideoProvider VideoProvider { get; set; }

        /// <summary>
        /// The invitation token the user joined the visit with; null for the patient's own visit.
        /// </summary>
        public string ParticipantToken { get; set; }

        /// <summary>
        /// A visit booked for a set time, as opposed to an on-demand request.
        /// </summary>
        public bool IsScheduledVisit { get; set; }

        /// <summary>
        /// What leaving the visit request means for the patient, as the server words it.
        /// </summary>
        public string CancelDialogDescription { get; set; }

        private List<PatientRetailInsuranceInfo> _patientRetailInsurances;

        /// <summary>
        /// The patient's insurances the visit can be billed to; a list given here gets the add row
        /// at its end, once.
        /// </summary>
        public List<PatientRetailInsuranceInfo> PatientRetailInsurances
        {
            get { return _patientRetailInsurances; }
            set
            {
                _patientRetailInsurances = value;
                if (value != null && !value.Exists(i => i.IsAddRow))
                    value.Add(new PatientRetailInsuranceInfo { IsAddRow = true });
            }
        }

        /// <summary>
        /// The insurance the visit is billed to; null until one is chosen.
        /// </summary>
        public PatientRetailInsuranceInfo CurrentInsurance { get; set; }

        /// <summary>
        /// The credit cards the patient saved.
        /// </summary>
        public List<PaymentOption> PaymentOptions { get; set; }

        /// <summary>
        /// Tells the server the patient waits for the visit's provider; the reply carries the
        /// waiting messages.
        /// </summary>
        public Task<EnterWaitingRoomResponse> EnterWaitingRoom()
        {
            return new VisitService(User.Instance.UserName, User.Instance.Password).EnterWaitingRoom(PatientVisit?.PatientVisitIdEncrypted);
        }

        public async Task<ValidateParticipantTokenResponse> ValidateVisitParticipantToken(string participantToken)
        {
            var response = await new VisitService(User.Instance.UserName, User.Instance.Password).ValidateParticipantToken(participantToken);
            if (response.Successful)
            {
                PatientVisit = response.PatientVisit;
                VideoProvider = response.VideoProvider;
                ParticipantToken = participantToken;
            }
            return response;
        }

        /// <summary>
        /// Asks the server to start the patient's visit; on success this visit is it, with the
        /// video credentials the server issued.
        /// </summary>
        public async Task<StartPatientVisitResponse> StartPatientVisit(PatientVisit patientVisit)
        {
            var response = await new VisitService(User.Instance.UserName, User.Instance.Password).StartPatientVisit(patientVisit.PatientVisitIdEncrypted);
            if (response.Successful)
            {
                PatientVisit = patientVisit;
                VideoProvider = response.VideoProvider;
            }
            return response;
        }

        /// <summary>
        /// Invites the person to the visit, which the user manages.
        /// </summary>
        public static Task<ServiceResponse> InviteParticipant(string patientVisitIdEncrypted, VisitParticipant participant)
        {
            return new VisitService(User.Instance.UserName, User.Instance.Password).InviteParticipant(patientVisitIdEncrypted, participant);
        }

        public static ValidationContainer ValidateParticipantName(string name)
        {
            var container = new ValidationContainer();
            if (string.IsNullOrWhiteSpace(name))
                container.AddMessage("err_participant_name_required", "Please enter the participant's name.");
            return container;
        }

        /// <summary>
        /// Only the "@" is checked; the invitation itself proves the address.
        /// </summary>
        public static ValidationContainer ValidateParticipantEmail(string email)
        {
            var container = new ValidationContainer();
            if (string.IsNullOrWhiteSpace(email) || !email.Contains("@"))
                container.AddMessage("err_participant_email_invalid", "Please enter the participant's e-mail address.");
            return container;
        }

        /// <summary>
        /// The visit's discharge: the provider's summary once the visit is over.
        /// </summary>
        public static Task<GetDischargeResponse> GetDischarge(string patientVisitIdEncrypted)
        {
            return new VisitService(User.Instance.UserName, User.Instance.Password).GetDischarge(patientVisitIdEncrypted);
        }

        public Task<ValidateScheduledVisitTokenResponse> ValidateScheduledVisitToken(string patientVisitIdEncrypted, string visitToken)
        {
            return new VisitService(User.Instance.UserName, User.Instance.Password).ValidateScheduledVisitToken(patientVisitIdEncrypted, visitToken);
        }
    }
}
