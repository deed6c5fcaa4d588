// The app's own resource ids: the nested classes Resource.designer.cs leaves out, one const
// per resource name the app's code uses. Each kind keeps the 0x7fTT0000 block its literals in
// Resource.designer.cs use, skipping the values given there to library fields: no two ids are equal.

namespace Mobile.Android {
	
	public partial class Resource {
		
		public partial class Array {
			/// <summary>
			/// Array ids use the 0x7f03 block, here 0x7f030000 to 0x7f030003 with no gap. A new
			/// array id takes a value not already given in this block or in Resource.designer.cs.
			/// </summary>
			public const int conditions_we_treat = 0x7f030000;
			public const int select_app_instance_option_titles = 0x7f030001;
			public const int select_app_instance_values = 0x7f030002;
			public const int select_app_instance_more_info_urls = 0x7f030003;
		}
		
		public partial class Boolean {
			/// <summary>
			/// The only Boolean id sits at 0x7f050001. 0x7f050000 is not used in this class, but it
			/// must not be taken without first checking Resource.designer.cs.
			/// </summary>
			public const int splash_screen_enabled = 0x7f050001;
		}
		
		public partial class Color {
			/// <summary>
			/// Color ids run from 0x7f060000 to 0x7f060003 in the 0x7f06 block. The names keep
			/// their own casing, so Resource.Color.Gray and Resource.Color.colorPrimary are written
			/// exactly as here.
			/// </summary>
			public const int colorPrimary = 0x7f060000;
			public const int Gray = 0x7f060001;
			public const int Magenta = 0x7f060002;
			public const int SteelBlue = 0x7f060003;
		}
		
		public partial class Drawable {
			/// <summary>
			/// Drawable ids fill 0x7f080000 to 0x7f080006 without a gap.
			/// </summary>
			public const int bottom_separator_line_horizontal = 0x7f080000;
			public const int cc_amex = 0x7f080001;
			public const int cc_discover = 0x7f080002;
			public const int cc_mastercard = 0x7f080003;
			public const int cc_visa = 0x7f080004;
			public const int ic_notification_logo = 0x7f080005;
			public const int list_card_divider = 0x7f080006;
		}
		
		public partial class Id {
			/// <summary>
			/// Id constants are ordered by name, not by value, so the next free value cannot be
			/// read from the last line. The highest value listed here is 0x7f0900ae
			/// (etSubscriberId). Each FindViewById in the screens resolves through these constants,
			/// for example Resource.Id.btnDone.
			/// </summary>
			public const int actionRightSubmit = 0x7f090000;
			public const int btnAddMedicalCondition = 0x7f090001;
			public const int btnAddMedication = 0x7f090002;
			public const int btnAddMedicationAllergy = 0x7f090003;
			/// <summary>
			/// Shows how the name order hides the values: btnAddTyped is 0x7f09008b, while its
			/// neighbours are 0x7f090003 and 0x7f090004.
			/// </summary>
			public const int btnAddTyped = 0x7f09008b;
			public const int btnClear = 0x7f090004;
			/// <summary>
			/// InsuranceActivity looks its Done button up by this id and wires it to OnDoneClick.
			/// </summary>
			public const int btnDone = 0x7f090094;
			public const int btnSave = 0x7f090005;
			public const int button_change_password = 0x7f090006;
			public const int cancel_visit_button = 0x7f090007;
			public const int cancelButton = 0x7f090008;
			public const int chkRememberUserName = 0x7f090009;
			public const int cmdHelp = 0x7f09000a;
			public const int cmdSettings = 0x7f09000b;
			public const int description = 0x7f09000c;
			public const int dischargeSummary = 0x7f0900ac;
			public const int etAddress1 = 0x7f09000d;
			public const int etAddress2 = 0x7f09000e;
			public const int etCity = 0x7f09000f;
			public const int etDosage = 0x7f09008e;
			public const int etFax = 0x7f090010;
			public const int etFirstName = 0x7f090011;
			/// <summary>
			/// etInsuranceName (0x7f0900ad) and etSubscriberId (0x7f0900ae) are the two fields
			/// InsuranceActivity finds after setting the Insurance layout.
			/// </summary>
			public const int etInsuranceName = 0x7f0900ad;
			public const int etLastName = 0x7f090012;
			public const int etOtherAllergy = 0x7f090092;
			public const int etPhone = 0x7f090013;
			public const int etPracticeName = 0x7f090014;
			public const int etReaction = 0x7f090093;
			public const int etSearch = 0x7f090015;
			public const int etState = 0x7f090017;
			public const int etSubscriberId = 0x7f0900ae;
			public const int etZip = 0x7f090018;
			public const int ExamComplete_Banner = 0x7f090019;
			public const int ExamComplete_BtnContinue = 0x7f09001a;
			public const int ExamComplete_BtnFinish = 0x7f09001b;
			/// <summary>
			/// The exam room ids run from 0x7f0900a3 to 0x7f0900a9. Together with videoName and
			/// videoStatus at 0x7f0900aa and 0x7f0900ab, they form one contiguous run.
			/// </summary>
			public const int examRoomEndCallButton = 0x7f0900a9;
			public const int examRoomLocalVideo = 0x7f0900a5;
			public const int examRoomMuteButton = 0x7f0900a6;
			public const int examRoomRemoteVideos = 0x7f0900a4;
			public const int examRoomStatus = 0x7f0900a3;
			public const int examRoomSwitchCameraButton = 0x7f0900a8;
			public const int examRoomVideoButton = 0x7f0900a7;
			public const int fragment_body = 0x7f09001c;
			public const int fragment_page_information = 0x7f09001d;
			public const int image = 0x7f09001e;
			public const int insuranceDetail = 0x7f0900a1;
			public const int insuranceName = 0x7f0900a0;
			public const int insuranceOptionsContainer = 0x7f09009d;
			public const int insuranceSelected = 0x7f09009f;
			public const int listMedications = 0x7f09008c;
			public const int listView_conditionsWeTreat = 0x7f09001f;
			public const int listView_extras = 0x7f090054;
			public const int llQuestions = 0x7f090020;
			public const int loginButton = 0x7f090022;
			public const int loginButtonLayout = 0x7f090024;
			public const int loginTopLayout = 0x7f090025;
			public const int okButton = 0x7f090027;
			/// <summary>
			/// These three participant ids are looked up inside the view inflated by
			/// ParticipantDetailsFragment, not through the activity.
			/// </summary>
			public const int participantEmailText = 0x7f090083;
			public const int participantNameText = 0x7f090082;
			public const int participantSaveButton = 0x7f090084;
			public const int PastParticipantFragment_Container = 0x7f090028;
			public const int pbSearch = 0x7f090029;
			public const int progressBar_help = 0x7f090080;
			public const int question_answer_button = 0x7f09002a;
			public const int question_name = 0x7f09002b;
			public const int questions_container = 0x7f09002c;
			public const int radSelected = 0x7f09002d;
			public const int rbNo = 0x7f09002e;
			public const int rbYes = 0x7f09002f;
			public const int rdPcpManual = 0x7f090030;
			public const int rdPcpSearch = 0x7f090032;
			public const int recycler_view = 0x7f090034;
			public const int recyclerview_insurances = 0x7f090035;
			public const int registerButton = 0x7f090036;
			public const int resetLogin = 0x7f090039;
			public const int rgAllergies = 0x7f090091;
			/// <summary>
			/// rgFrequency is the RadioGroup that MedicationDetailsActivity fills with one button
			/// per frequency. Those buttons are created in code and take no id from this file.
			/// </summary>
			public const int rgFrequency = 0x7f09008f;
			public const int rgPcpEntry = 0x7f09003a;
			public const int rvAllergies = 0x7f09003b;
			public const int rvMedicalConditions = 0x7f09003c;
			public const int rvMedications = 0x7f09003d;
			public const int savedCardsList = 0x7f09009e;
			/// <summary>
			/// The step ids run from 0x7f090095 to 0x7f09009c. stepPatientButton through
			/// stepReviewButton are the header buttons EVisitStepManager stores as each step's
			/// ResourceId, so each step number maps to one of these five values.
			/// </summary>
			public const int stepCaption = 0x7f09009a;
			public const int stepContent = 0x7f09009b;
			public const int stepContinueButton = 0x7f09009c;
			public const int stepMedicalButton = 0x7f090096;
			public const int stepPatientButton = 0x7f090095;
			public const int stepPaymentButton = 0x7f090098;
			public const int stepPharmacyButton = 0x7f090097;
			public const int stepReviewButton = 0x7f090099;
			public const int text_confirm_password = 0x7f09003e;
			public const int text_confirm_password_error = 0x7f09003f;
			public const int text_confirm_password_error_icon = 0x7f090040;
			public const int text_current_password = 0x7f090041;
			public const int text_current_password_error = 0x7f090042;
			public const int text_current_password_error_icon = 0x7f090043;
			public const int text_new_password = 0x7f090044;
			public const int text_new_password_error = 0x7f090047;
			public const int text_new_password_error_icon = 0x7f090048;
			/// <summary>
			/// InsuranceActivity and MedicationDetailsActivity both look up toolbar after setting
			/// their own layout, so each of those layouts holds its own view under this id.
			/// </summary>
			public const int toolbar = 0x7f090049;
			public const int tvHelpSearch = 0x7f09004a;
			public const int tvPcpAddress = 0x7f090087;
			public const int tvPcpName = 0x7f090085;
			public const int tvPcpPhone = 0x7f090088;
			public const int tvPcpPractice = 0x7f090086;
			public const int txtAllergy = 0x7f090090;
			public const int txtCreditCardExp = 0x7f09004b;
			public const int txtCreditCardName = 0x7f09004c;
			public const int txtCreditCardNumber = 0x7f09004d;
			public const int txtItemDetail = 0x7f09008a;
			public const int txtItemTitle = 0x7f090089;
			public const int txtMedication = 0x7f09008d;
			public const int txtQuestion = 0x7f09004e;
			public const int update_demographics_button = 0x7f09004f;
			public const int userNameText = 0x7f090051;
			public const int userPasswordText = 0x7f090052;
			public const int videoName = 0x7f0900aa;
			public const int videoStatus = 0x7f0900ab;
			public const int viewSwitcherPcp = 0x7f090053;
			public const int waitingRoomMessage = 0x7f0900a2;
			public const int webView_help = 0x7f090081;
		}
		
		public partial class Integer {
			/// <summary>
			/// Integer ids use the 0x7f0a block. The number of seconds lives in the resource these
			/// ids name, not in this file.
			/// </summary>
			public const int inactivity_logout_seconds = 0x7f0a0000;
			public const int inactivity_warning_seconds = 0x7f0a0001;
		}
		
		public partial class Layout {
			/// <summary>
			/// Layout ids use the 0x7f0c block; the highest listed is 0x7f0c004e (Discharge). The
			/// screens pass these constants to SetContentView or Inflate.
			/// </summary>
			public const int activity_patient_demographics = 0x7f0c0000;
			public const int activity_pcp_change = 0x7f0c0001;
			public const int AllergyDetails = 0x7f0c0046;
			public const int AppDialogLayout = 0x7f0c0002;
			public const int ChangePasswordActivity = 0x7f0c0003;
			public const int ConditionsWeTreat_Footer = 0x7f0c0004;
			public const int ConditionsWeTreat_Header = 0x7f0c0005;
			public const int ConditionsWeTreat_Row = 0x7f0c0006;
			public const int ConditionsWeTreatActivity = 0x7f0c0007;
			public const int Discharge = 0x7f0c004e;
			public const int EVisitHome = 0x7f0c0008;
			public const int EVisitNavigation = 0x7f0c0009;
			public const int EVisitPaymentStep = 0x7f0c0049;
			public const int EVisitStep = 0x7f0c0048;
			public const int ExamComplete = 0x7f0c000a;
			public const int ExamRoom = 0x7f0c004c;
			public const int ExamRoomVideo = 0x7f0c004d;
			public const int ExtrasActivity = 0x7f0c0016;
			public const int fragment_add_visit_insurances = 0x7f0c000b;
			public const int HelpWebView = 0x7f0c0040;
			/// <summary>
			/// Insurance, MedicationDetails and ParticipantDetailsFragment are the layouts set or
			/// inflated by InsuranceActivity, MedicationDetailsActivity and
			/// ParticipantDetailsFragment.
			/// </summary>
			public const int Insurance = 0x7f0c0047;
			public const int InsuranceRow = 0x7f0c004a;
			public const int ListRow = 0x7f0c0017;
			public const int Login = 0x7f0c000c;
			public const int LoginButtonDivider = 0x7f0c000d;
			public const int LoginButtonServerInstance = 0x7f0c000e;
			public const int LoginButtonSplashScreenMoreInfo = 0x7f0c000f;
			public const int LoginButtonThirdPartySSO = 0x7f0c0010;
			public const int MedicalInfo = 0x7f0c0011;
			public const int MedicalInfo_ItemRow = 0x7f0c0043;
			public const int MedicalInfo_SocialHistoryRow = 0x7f0c0012;
			public const int MedicationDetails = 0x7f0c0045;
			public const int ParticipantDetails = 0x7f0c0013;
			public const int ParticipantDetailsFragment = 0x7f0c0041;
			public const int patient_demographics_question = 0x7f0c0014;
			public const int PaymentOptionListRow = 0x7f0c0015;
			public const int pcp_list_row = 0x7f0c0042;
			public const int SelectMedication = 0x7f0c0044;
			public const int WaitingRoom = 0x7f0c004b;
		}
		
		public partial class Menu {
			/// <summary>
			/// Menu ids use the 0x7f0d block and hold two entries.
			/// </summary>
			public const int evisit_toolbar_menu = 0x7f0d0000;
			public const int medicalInfo_menu = 0x7f0d0001;
		}
		
		public partial class String {
			/// <summary>
			/// String ids use the 0x7f10 block and are the most numerous kind; the highest listed
			/// is 0x7f1000bc (error_parse_service_response). A value here that names another string
			/// makes the screen show that string instead.
			/// </summary>
			public const int alert_dlg_msg_mandatory_upgrade_available = 0x7f100000;
			public const int alert_dlg_msg_upgrade_available = 0x7f100001;
			/// <summary>
			/// 0x7f100002 is skipped between these two entries, as 0x7f10000a is further down. A
			/// value is not free just because it is missing here.
			/// </summary>
			public const int alert_dlg_title_upgradeRequired = 0x7f100003;
			public const int AlertMessageLoadData = 0x7f100004;
			public const int AlertMessageSavingData = 0x7f100005;
			public const int AlertRemoveMedicalItemConfirmationMessage = 0x7f100006;
			public const int AlertTitleConfirmation = 0x7f100007;
			public const int AlertTitleError = 0x7f100008;
			public const int AlertTitleLeaveVisist = 0x7f100009;
			public const int AlertTitleMedicalCondition = 0x7f10000b;
			public const int AlertTitleProgressBar = 0x7f10000c;
			public const int AlertTitleUnsaved = 0x7f10000d;
			public const int allergy_details_other = 0x7f10008e;
			public const int allergy_details_other_required = 0x7f10008f;
			public const int allergy_details_pick_message = 0x7f100091;
			public const int allergy_details_pick_title = 0x7f100090;
			public const int allergy_details_title = 0x7f10008d;
			public const int app_notification_title = 0x7f10000e;
			public const int auth_message = 0x7f10000f;
			public const int auth_title = 0x7f100010;
			public const int conditions_we_treat_title = 0x7f100011;
			public const int demographics_title = 0x7f100012;
			public const int demographics_unanswered_error = 0x7f100013;
			public const int demographics_unanswered_error_title = 0x7f100014;
			public const int dialog_button_ok = 0x7f100015;
			public const int dialog_message_default_error = 0x7f100016;
			public const int discharge_failed_title = 0x7f1000b9;
			public const int err_msg_benefits_inactive_login_user = 0x7f100017;
			public const int error_dialog_validate_participant_token_title = 0x7f100018;
			public const int error_dialog_validate_password_reset_title = 0x7f100019;
			public const int error_dialog_validate_password_title = 0x7f10001a;
			public const int error_dialog_validate_username_title = 0x7f10001b;
			public const int error_login_failed = 0x7f10001c;
			public const int error_parse_service_response = 0x7f1000bc;
			public const int evisit_payment_required = 0x7f1000bb;
			/// <summary>
			/// The five step captions are read through Application.Context each time
			/// EVisitStep.Caption is called.
			/// </summary>
			public const int evisit_step_medical = 0x7f100095;
			public const int evisit_step_patient = 0x7f100094;
			public const int evisit_step_payment = 0x7f100097;
			public const int evisit_step_pharmacy = 0x7f100096;
			public const int evisit_step_review = 0x7f100098;
			public const int general_success = 0x7f10001d;
			public const int help_page_path = 0x7f100087;
			public const int help_title = 0x7f100080;
			public const int inactivity_warning_message = 0x7f1000b7;
			public const int insurance_add_row = 0x7f10009c;
			public const int insurance_member_id = 0x7f10009e;
			public const int insurance_missing_information = 0x7f10009d;
			/// <summary>
			/// insurance_name_required is shown on an empty name in add mode;
			/// insurance_subscriber_id_required is shown on an empty subscriber id.
			/// </summary>
			public const int insurance_name_required = 0x7f100092;
			public const int insurance_step_title = 0x7f100093;
			public const int insurance_subscriber_id_required = 0x7f1000ba;
			public const int label_expires = 0x7f10001e;
			/// <summary>
			/// Set on the dosage field when Save finds it blank.
			/// </summary>
			public const int medication_details_dosage_required = 0x7f10008c;
			public const int medication_details_title = 0x7f10008b;
			public const int message_default_loading = 0x7f10001f;
			public const int msg_password_change_required = 0x7f100020;
			public const int NavTitle_SharedMedicalHistory = 0x7f100021;
			public const int notification_channel_email_summary = 0x7f100022;
			public const int notification_channel_email_video = 0x7f100023;
			public const int notification_channel_promo_defaul2 = 0x7f100024;
			public const int notification_channel_promotional = 0x7f100025;
			public const int notification_more_options = 0x7f100026;
			public const int notification_view_details = 0x7f100027;
			/// <summary>
			/// participant_add_button and participant_invite_button are the two captions the
			/// participant editor chooses between. During an invite, participant_inviting and
			/// progress_please_wait fill its progress view.
			/// </summary>
			public const int participant_add_button = 0x7f100084;
			public const int participant_invite_button = 0x7f100083;
			public const int participant_invite_failed_title = 0x7f100086;
			public const int participant_inviting = 0x7f100085;
			public const int password_strength = 0x7f10003f;
			/// <summary>
			/// please_wait and progress_please_wait are separate entries with separate values,
			/// 0x7f100028 and 0x7f100029.
			/// </summary>
			public const int please_wait = 0x7f100028;
			public const int progress_please_wait = 0x7f100029;
			public const int screen_inactivity_logout_ok_response = 0x7f10002a;
			public const int select_drug_allergy_title = 0x7f100089;
			public const int select_medication_add_typed = 0x7f10008a;
			public const int select_medication_title = 0x7f100088;
			public const int settings_change_password_button_change_password = 0x7f10002b;
			public const int settings_change_password_message_change_success = 0x7f10002c;
			public const int str_pcp = 0x7f10002d;
			public const int str_select_state = 0x7f10002e;
			public const int text_cancel = 0x7f10002f;
			public const int text_success = 0x7f100030;
			public const int TextAlertTitleDorvinixError = 0x7f100031;
			public const int TextCancel = 0x7f100032;
			public const int TextOK = 0x7f100033;
			public const int title_create_account = 0x7f10003a;
			public const int title_create_account_user_login = 0x7f10003c;
			public const int title_discharge = 0x7f1000b8;
			public const int title_error_page = 0x7f100038;
			public const int title_exam_room = 0x7f10003e;
			public const int title_forgot_password = 0x7f10003b;
			/// <summary>
			/// title_home and title_reset_password are the TitleId values of HomeActivity and
			/// ResetPasswordActivity.
			/// </summary>
			public const int title_home = 0x7f100037;
			public const int title_reset_password = 0x7f100039;
			public const int title_scheduled_visit_landing = 0x7f10003d;
			public const int title_select_app_instance = 0x7f100040;
			public const int title_waiting_room = 0x7f10009f;
			public const int TitleParticipants = 0x7f100034;
			public const int TitleSelectAnyMedicalConditions = 0x7f100035;
			public const int waiting_room_failed_title = 0x7f1000a0;
			public const int zenratia = 0x7f100036;
		}
		
		public partial class Style {
			/// <summary>
			/// The one Style id, at the start of the 0x7f11 block.
			/// </summary>
			public const int AlertDialogTheme = 0x7f110000;
		}
		
		public partial class Styleable {
			/// <summary>
			/// Styleable entries are arrays of ids from the 0x7f04 block, which has no class of its
			/// own here. Each array lists its values in ascending order.
			/// </summary>
			public static int[] FontFamily = new int[] { 0x7f0400a9, 0x7f0400aa, 0x7f0400ab, 0x7f0400ac, 0x7f0400ad, 0x7f0400ae };
			/// <summary>
			/// FontFamilyFont starts with 0x7f040000 to 0x7f040002, then jumps to 0x7f0400a7, so
			/// its entries are not one contiguous run.
			/// </summary>
			public static int[] FontFamilyFont = new int[] { 0x7f040000, 0x7f040001, 0x7f040002, 0x7f0400a7, 0x7f0400af, 0x7f0400b0 };
			public static int[] LoadingImageView = new int[] { 0x7f04005d, 0x7f0400c0, 0x7f0400c1 };
			/// <summary>
			/// SignInButton's last value, 0x7f040122, is the highest 0x7f04 value listed in any of
			/// these arrays.
			/// </summary>
			public static int[] SignInButton = new int[] { 0x7f040048, 0x7f04006e, 0x7f040122 };
		}
	}
}
