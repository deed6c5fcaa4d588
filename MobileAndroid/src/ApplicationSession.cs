/**
 * This class will hold any application level session information
 */
namespace Mobile.Android
{
    /// <summary>
    /// App level info
    /// </summary>
    public class ApplicationSession
    {
        /// <summary>
        /// Notification extra key
        /// </summary>
		public static readonly string EXTRA_LOGIN_FOR_NOTICATION = "LoginForNotification";
        /// <summary>
        /// Notification extra key
        /// </summary>
		public static readonly string EXTRA_NOTIF_TYPE = "NotifType";
        /// <summary>
        /// Notification extra key
        /// </summary>
		public static readonly string EXTRA_NOTIF_MSG = "NotifMsg";
        /// <summary>
        /// Notification extra key
        /// </summary>
		public static readonly string EXTRA_NOTIF_ENCRYPTED_VISIT_ID = "NotifEncryptedVisitId";
		
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_PASSWORD_CHANGE_REQUIRED = "PasswordChangeRequired";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_REGISTRATION_SECURITY_QUESTIONS = "RegistrationSecurityQuestions";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_SECURITY_QUESTION_LIST = "SecurityQuestionList";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_SECURITY_QUESTION_NUMBER = "SecurityQuestionNumber";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_SECURITY_QUESTION_SELECTED_ID = "SecurityQuestionSelectedId";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_SETUP_WIZARD = "SetupWizard";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_IS_DEPENDENT = "IsDependent";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_PATIENT_ID_ENCRYPTED = "PatientIdEncrypted";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_FORCE_ADD_PATIENT = "ForceAddPatient";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_PROFILE_PICTURE_URL = "ProfilePictureUrl";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_TYTO_IS_HOT_SPOT = "TytoIsHotspot";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_TYTO_QR_CODE = "TytoQRCodeString";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_TYTO_QR_SSID = "TytoQRSSID";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_TYTO_QR_PASSWORD = "TytoQRPassword";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_PAYMENT_OPTION = "PaymentOption";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_PAYMENT_OPTION_LIST = "PaymentOptionList";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_REFERENCE_DOCUMENT_URL = "ReferenceDocument";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_WEBVIEW_TITLE = "WebViewTitle";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_SELECTED_STATE = "SelectedState";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_SELECTED_WIFI_SSID = "SelectedSsid";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_SELECTED_SERVICE_LINE = "SelectedServiceLine";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_UPDATED_MEDICAL_INFO = "UpdatedMedicalInfo";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_REGISTRATION = "Registration";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_GEOLOCATED_PHARMACY = "GeoLocatedPharmacy";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_PATIENT_PHARMACY = "PatientPharmacy";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_PATIENT_DETAILS = "PatientDetails";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_ADD_DEPENDENT_FROM_MANAGE = "AddFromManage";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_PATIENT_DEPENDENT_FOR_MANAGE = "PatientForManage";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_PATIENT_DISCHARGE = "PatientDischarge";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_PATIENT_DISCHARGE_RECEIPT = "PatientDischargeReceipt";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_PATIENT_DISCHARGE_PRESCRIPTIONS = "PatientDischargePrescriptions";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_PATIENT_DISCHARGE_RELEASE_NOTE = "PatientDischargeReleaseNote";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_PATIENT_VISIT = "PatientVisit";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_PATIENT_VISIT_ID = "PatientVisitId";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_PATIENT_VISIT_ID_ENCRYPTED = "PatientVisitIdEncrypted";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_VISIT_STATE_LIST = "VisitStateList";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_VISIT_SERVICE_LINE_LIST = "VisitServiceLineList";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_PARTICIPANT_LIST = "ParticipantList";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_IS_MANAGING_PARTICIPANT = "IsManagingParticipants";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_VISIT_PARTICIPANT = "VisitParticipant";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_PARTICIPANT_TOKEN = "ParticipantToken";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_VISIT_PROVIDER_STATE = "VisitProviderState";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_VISIT_PROVIDER_SERVICE_LINE = "VisitProviderServiceLine";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_VISIT_SELECTED_PROVIDER = "VisitSelectedProvider";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_RESTART_REQUIRED = "RestartRequired";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_VISIT_INVITED_PARTICIPANT_NAME = "InvitedParticipantName";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_VISIT_INVITED_PARTICIPANT_EMAIL = "InvitedParticipantEmail";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_ALLERGY_DETAILS = "AllergyDetails";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_EDIT_ALLERGY = "EditAllergy";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_MEDICATION_DETAILS = "MedicationDetails";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_EDIT_MEDICATION = "EditMedication";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_IS_CHILD = "IsChild";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_PROVIDER_INFO = "ProviderInfo";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_HOME_SCHEDULED_ONLY = "HomeScheduledOnly";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_CHECK_FOR_ADDRESS = "CheckForAddress";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_REGISTRATION_START = "RegistrationStart";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_CONTACT_ID = "ContactId";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_CONTINUE_WIZARD_AFTER_UPDATE = "ContinueWizardAfterUpdate";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_STATE_PATIENT_VISIT_ID = "StatePatientVisitId";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_STATE_PATIENT_SELECTED = "StatePatientSelected";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_SERVICE_LINE_PATIENT_VISIT_ID = "ServiceLinePatientVisitId";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_RESCHEDULE_PATIENT_VISIT_ID_ENCRYPTED = "ReschedulePatientVisitIdEncrypted";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_CONNECT_SCHEDULE_VISIT_FROM_EVISIT_PATIENT_WIZARD = "ConnectScheduleVisitFromEvisitPatientWizard";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_UPDATE_MEDICAL_PROFILE_FROM_EVISIT_PATIENT_WIZARD = "UpdateMedicalProfileFromEvisitPatientWizard";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_UPDATE_INSURANCE_FROM_EVISIT_PATIENT_WIZARD = "UpdateInsuranceFromEvisitPatientWizard";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_DID_UPDATE_INSURANCE_FROM_EVISIT_PATIENT_WIZARD = "DidUpdateInsuranceFromEvisitPatientWizard";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_PATIENT_PROFILE = "PatientProfile";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_ADD_INSURANCE = "AddInsurance";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_UPDATE_INSURANCE = "UpdateInsurance";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_PATIENT_NAME = "PatientName";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_PATIENT_INSURANCE = "PatientInsurance";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_PAYMENT_SCREEN_ADD_INSURANCE = "PaymentScreenAddInsurance";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_PATIENT_RETAIL_INSURANCE = "PatientRetailInsurance";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_PATIENT_INSURANCE_COPAY = "PatientInsuranceCopay";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_HAS_REQUESTING_PERSON_ID = "HasRequestingPersonId";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_IS_SCHEDULED_VISIT = "IsScheduledVisit";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_FROM_SCHEDULED_VISIT_LANDING_PAGE = "FromScheduledVisitLandingPage";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_DISMISS_EVISIT_PATIENT_ACTIVITY = "DismissEvisitPatientActivity";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_BRANCH_LINK_ACTION = "BranchLinkAction";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_BRANCH_LINK_SERVER_URL = "BranchLinkServerUrl";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_PASSWORD_RESET_TOKEN = "PasswordResetToken";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_REGISTRATION_INVITE_TOKEN = "RegistrationInviteToken";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_IS_MEDICATION_ALLERGY = "IsMedicationAllergy";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_NON_DRUG_ALLERGIES = "NonDrugAllergies";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_ALLERGY_OTHER_TEMP_ID = "AllergyOtherTempId";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_EPIC_LAUNCH_TOKEN = "EpicLaunchToken";
        /// <summary>
        /// All value key
        /// </summary>
		public static readonly string EXTRA_EPIC_FHIR_BASE_URL = "FhirBaseUrl";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_EPIC_AUTHORIZATION_CODE = "EpicAuthorizationCode";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_SDK_MESSAGE_CENTER = "SdkMessageCenter";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_SDK_CONNECT_CONSULT = "SdkConnectConsult";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_SDK_REQUEST_CONSULT = "SdkRequestConsult";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_ADD_PATIENT_FOR_MYSELF = "AddPatientForMyself";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_ADD_PATIENT_REGISTRATION_OPTIONS = "AddPatientRegistrationOptions";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_SELECTED_PCP = "SelectedPcp";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_INACTIVITY_TITLE = "InactivityTitle";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_INACTIVITY_MESSAGE = "InactivityMessage";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_INACTIVITY_TYPE = "InactivityType";
		/// <summary>
		/// All value key
		/// </summary>
		public static readonly string EXTRA_INACTIVITY_SHOW_LOGOUT = "InactivityShowLogout";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_VISIT_TOKEN = "VisitToken";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string SCHEDULED_VISIT_TOKEN = "ScheduledVisitToken";
        /// <summary>
        /// All value key
        /// </summary>
        public static readonly string EXTRA_LAUNCH_CORE_BH_VISIT_FROM_EVISIT_PATIENT_WIZARD = "LaunchCoreBhVisitFromEvisitPatientWizard";

		/// <summary>
		/// Notif type doctor is ready
		/// </summary>
		public const string NOTIF_TYPE_DOCTOR_READY = "DOCTOR_READY";
		/// <summary>
		/// Notif type discharge is ready
		/// </summary>
		public const string NOTIF_TYPE_DISCHARGE_READY = "DISCHARGE_READY";
		/// <summary>
		/// Notif type diagnostic order is ready
		/// </summary>
		public const string NOTIF_TYPE_DIAGNOSTIC_ORDER_READY = "DIAGNOSTIC_ORDER_READY";
		/// <summary>
		/// Notif type diagnostic result is ready
		/// </summary>
		public const string NOTIF_TYPE_DIAGNOSTIC_RESULT_READY = "DIAGNOSTIC_RESULT_READY";
    }
}
