/*
 * Loads a patient's custom demographic questions and saved answers, shows one row per question,
 * lets the user pick answers in a dialog, and sends the answers back. OnCreate fetches the data on
 * a thread-pool thread and hands it to DisplayQuestions on the UI thread. Each row's dialog
 * reports changes to SetQuestionAnswer, which keeps _demographicAnswers in step with the screen.
 * The Next button runs UpdatePatientDemographics, which checks that every question has an answer
 * entry before sending the list. In wizard mode it then opens the medical info screen, and if that
 * screen was started for a result, its outcome is passed back to this activity's caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.OS;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Graphics;
using Mobile.Util.Common.Logging;
using System.Threading;
using System.Threading.Tasks;
using Mobile.Android.UIUtilities;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.DOL.Common;
using Android.Content;
using Mobile.Android.Fragments;
using Android.Support.V4.App;
using Mobile.SAL.Common.DataTransferObjects.Response;

namespace Mobile.Android
{
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PatientDemographicsActivity : BaseActivity
    {
        /// <summary>
        /// Request code shared by StartActivityForResult in OpenMedicalInfo and the switch in
        /// OnActivityResult; the two must stay equal.
        /// </summary>
        private const int WIZARD_MODE_UPDATE_PROFILE = 3;

        /// <summary>
        /// Answers are matched to questions only by Name. After an edit, SetQuestionAnswer leaves
        /// at most one entry for that name.
        /// </summary>
        List<DemographicAnswer> _demographicAnswers = new List<DemographicAnswer>();
        string _patientIdEncrypted;
        bool _wizardMode;
        bool _isDependent;
        /// <summary>
        /// When true, medical info is started for a result, and this activity finishes once that
        /// result comes back OK.
        /// </summary>
        bool _checkUpdateMedicalProfile;
        bool _isChild;
        bool _didUpdateMedicalInfo;

        LinearLayout _questionsLayout;
        List<DemographicQuestion> _demographicQuestions;
        Button _btnNext;

        /// <summary>
        /// Created in OnCreate and stopped when loading ends, when the activity pauses, or when it
        /// is destroyed.
        /// </summary>
        ProgressView progressIndicator;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // These extras set the wizard flow and are forwarded unchanged to MedicalInfoActivity
            // by OpenMedicalInfo.
            _wizardMode = this.Intent.GetBooleanExtra(ApplicationSession.EXTRA_SETUP_WIZARD, false);
            _isDependent = this.Intent.GetBooleanExtra(ApplicationSession.EXTRA_IS_DEPENDENT, false);
            _patientIdEncrypted = this.Intent.GetStringExtra(ApplicationSession.EXTRA_PATIENT_ID_ENCRYPTED);
            _isDependent = this.Intent.GetBooleanExtra(ApplicationSession.EXTRA_IS_DEPENDENT, false);
            _isChild = this.Intent.GetBooleanExtra(ApplicationSession.EXTRA_IS_CHILD, false);
            _checkUpdateMedicalProfile = this.Intent.GetBooleanExtra(ApplicationSession.EXTRA_UPDATE_MEDICAL_PROFILE_FROM_EVISIT_PATIENT_WIZARD, false);

            SetContentView(Resource.Layout.activity_patient_demographics);

            var toolbar = this.FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            SupportActionBar.SetDisplayShowHomeEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetTitle(Resource.String.demographics_title);

            _questionsLayout = FindViewById<LinearLayout>(Resource.Id.questions_container);

            progressIndicator = new ProgressView(this, GetString(Resource.String.please_wait));

            // The fetch runs off the UI thread. Only DisplayQuestions is sent to the UI thread,
            // because it creates and changes views. If the fetch fails, no rows are added and
            // _demographicQuestions stays unset.
            ThreadPool.QueueUserWorkItem(async a =>
            {
                var response = await PatientDetails.GetCustomDemographics(_patientIdEncrypted);

                if (response.Successful)
                {
                    RunOnUiThread(() =>
                    {
                        DisplayQuestions(response);
                    });

                    progressIndicator.Stop();
                }
                else
                {
                    Logger.Instance.Debug($"Get custom deomgraphics response failed");

                    progressIndicator.Stop();
                }
            });

            _btnNext = FindViewById<Button>(Resource.Id.update_demographics_button);
            // The handler is async so the UI thread is not blocked while the update request is in
            // flight.
            _btnNext.Click += async (sender, e) =>
            {
                await UpdatePatientDemographics();
            };
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            progressIndicator.Stop();
        }

        protected override void OnPause()
        {
            base.OnPause();
            progressIndicator.Stop();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Results other than OK are ignored, so cancelling medical info leaves this screen
            // open.
            if (resultCode == Result.Ok)
            {
                switch (requestCode)
                {
                    case WIZARD_MODE_UPDATE_PROFILE:
                        // A missing result Intent counts as "not updated".
                        _didUpdateMedicalInfo = data != null && data.GetBooleanExtra(ApplicationSession.EXTRA_UPDATED_MEDICAL_INFO, false);
                        {
                            // The flag is passed on to whoever started this activity, and this
                            // activity then closes.
                            var intent = new Intent();
                            intent.PutExtra(ApplicationSession.EXTRA_UPDATED_MEDICAL_INFO, _didUpdateMedicalInfo);
                            SetResult(Result.Ok, intent);
                            Finish();
                            break;
                        }
                    default:
                        Logger.Instance.Warn("PatientDetailsActivity::OnActivityResult - Unhandled requestCode = " + requestCode);
                        break;
                }
            }
        }

        /// <summary>
        /// Replaces both lists with the server's data. For each question it builds a row whose
        /// button shows the current answer and opens a choice dialog.
        /// </summary>
        void DisplayQuestions(CustomDemographicsResponse resp)
        {
            _demographicQuestions = resp.Questions;
            _demographicAnswers = resp.Answers;

            foreach (var question in resp.Questions)
            {
                // Inflated without attaching so that layout parameters come from the container.
                // The row is added explicitly after it is set up.
                View view = LayoutInflater.Inflate(Resource.Layout.patient_demographics_question, _questionsLayout, false);

                view.FindViewById<TextView>(Resource.Id.question_name).Text = question.DisplayName;

                // The first answer with the same Name is used, if there is one. Initialization
                // mode only draws it and does not change the list.
                var answer = _demographicAnswers.Find(x => x.Name.Equals(question.Name));
                SetQuestionAnswer(view, answer, true);

                view.FindViewById<Button>(Resource.Id.question_answer_button).Tag = question.Name;
                view.FindViewById<Button>(Resource.Id.question_answer_button).Click += (a, b) =>
                {
                    //Create a new fragment and show it as a dialog.
                    DemograhicQuestionDialogFragment dialog = DemograhicQuestionDialogFragment.newInstance();
                    dialog._demographicAnswers = question.Values;

                    // Looked up again on each click, not captured when the row is built, so the
                    // dialog opens with the latest edited answer.
                    var selectedAnswer = _demographicAnswers.Find(x => x.Name.Equals(question.Name));

                    //if user had not setup a demographic question, this value would be null,
                    //if so, let initialize an empty value and send the the dialog
                    if (selectedAnswer == null)
                    {
                        selectedAnswer = new DemographicAnswer();
                        selectedAnswer.Name = question.Name;
                        selectedAnswer.ValueAsList = new List<string>();
                    }
                    
                    dialog._selectedAnswer = selectedAnswer;
                    // The question's Type string sets the mode: "MultiSelect" allows several
                    // values, and "OptionList" (checked below) closes after the first change.
                    dialog._multiSelect = question.Type.Equals("MultiSelect");
                    dialog._dialogTitle = question.DisplayName;

                    dialog.Show(SupportFragmentManager, "DemograhicQuestionDialogFragment");

                    // Each click creates a new dialog, so this handler is attached once per dialog
                    // and handlers do not build up.
                    dialog.AnswerChanged += (sender, e) => 
                    {
                        if (question.Type == "OptionList")//for order
                        {
                            dialog.Dismiss();
                        }

                        // The answer reported by the dialog is applied to this row and stored in
                        // _demographicAnswers.
                        SetQuestionAnswer(view, e, false);
                    };
                };

                _questionsLayout.AddView(view);
            }
        }

        /// <summary>
        /// When initialization is false, this also updates _demographicAnswers. It first removes
        /// every entry with that name and then adds a copy back only if values remain. For example,
        /// an answer named "Race" with ["A","B"] shows "A, B" in black and leaves one "Race" entry.
        /// With [] it shows "(not answered)" in gray italic and leaves no entry, so validation then
        /// fails for that question.
        /// </summary>
        void SetQuestionAnswer(View view, DemographicAnswer answer, bool initialization)
        {
            if (!initialization && answer != null)
            {
                _demographicAnswers.RemoveAll(x => x.Name.Equals(answer.Name));
            }

            if (answer != null && answer.ValueAsList.Count() > 0)
            {
                view.FindViewById<Button>(Resource.Id.question_answer_button).Text = String.Join(", ", answer.ValueAsList.ToArray());
                view.FindViewById<Button>(Resource.Id.question_answer_button).SetTextColor(Color.Black);
                view.FindViewById<Button>(Resource.Id.question_answer_button).SetTypeface(null, TypefaceStyle.Normal);

                if (!initialization && answer.ValueAsList.Count() > 0)
                {
                    // The values list is copied, so later changes the dialog makes to its own
                    // answer object do not affect what will be sent.
                    _demographicAnswers.Add(new Mobile.DOL.Common.DemographicAnswer() { Name = answer.Name, ValueAsList = new List<string>(answer.ValueAsList) });
                }
            }
            else
            {
                view.FindViewById<Button>(Resource.Id.question_answer_button).Text = "(not answered)";
                view.FindViewById<Button>(Resource.Id.question_answer_button).SetTextColor(Color.Gray);
                view.FindViewById<Button>(Resource.Id.question_answer_button).SetTypeface(null, TypefaceStyle.Italic);
            }
        }

        /// <summary>
        /// Forwards the patient context extras to MedicalInfoActivity. It asks for a result only in
        /// the update-profile flow, so that OnActivityResult can finish this screen afterwards.
        /// Errors are logged and not rethrown.
        /// </summary>
        void OpenMedicalInfo()
        {
            try
            {
                Logger.Instance.Info($"Medical info clicked");

                Intent intent = new Intent(ApplicationContext, typeof(MedicalInfoActivity));
                intent.PutExtra(ApplicationSession.EXTRA_SETUP_WIZARD, _wizardMode);
                intent.PutExtra(ApplicationSession.EXTRA_PATIENT_ID_ENCRYPTED, _patientIdEncrypted);
                intent.PutExtra(ApplicationSession.EXTRA_IS_DEPENDENT, _isDependent);
                intent.PutExtra(ApplicationSession.EXTRA_IS_CHILD, _isChild);

                if (_checkUpdateMedicalProfile)
                {
                    intent.PutExtra(ApplicationSession.EXTRA_UPDATE_MEDICAL_PROFILE_FROM_EVISIT_PATIENT_WIZARD, _checkUpdateMedicalProfile);
                    intent.PutExtra(ApplicationSession.EXTRA_IS_CHILD, _isChild);
                    StartActivityForResult(intent, WIZARD_MODE_UPDATE_PROFILE);
                }
                else
                {
                    StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Open medical info failed");
            }
        }

        /// <summary>
        /// Passes only if each question has an answer entry with the same Name. It stops at the
        /// first missing one and shows a single alert. An empty question list passes.
        /// </summary>
        bool ValidateInputFields()
        {
            // Validation

            foreach (var item in _demographicQuestions)
            {
                if (_demographicAnswers.Find(x => x.Name.Equals(item.Name)) == null)
                {
                    var alert = new Alert(this, Resources.GetString(Resource.String.demographics_unanswered_error_title), Resources.GetString(Resource.String.demographics_unanswered_error));
                    alert.SetPositiveButton(Resources.GetString(Resource.String.dialog_button_ok), (EventHandler<DialogClickEventArgs>)null);
                    alert.Show();
                    return false;
                }
            }

            return true;
        }

        async Task<bool> UpdatePatientDemographics()
        {
            try
            {
                // Validation
                if (!ValidateInputFields())
                {
                    // Returns true here even though validation failed. Only an exception produces
                    // false.
                    return true;
                }

                // The using block keeps the please-wait view for the length of the network call
                // and disposes it afterwards, whether or not the call succeeds.
                using (ProgressView progressView = new ProgressView(this, Resources.GetString(Resource.String.please_wait)))
                {
                    // Make a call
                    var customDemoRes = await new PatientDetails().UpdateCustomDemographics(_patientIdEncrypted, _demographicAnswers);

                    // Handle response
                    if (customDemoRes.Successful)
                    {
                        Logger.Instance.Info($"Updated demographic info successful");

                        // Outside wizard mode, a successful save leaves the user on this screen.
                        if (_wizardMode)
                        {
                            OpenMedicalInfo();
                        }
                    }
                    else
                    {
                        Logger.Instance.Info($"Updated demographic info failed");
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex, "Update patient demographics failed");
                return false;
            }
        }

    }
}
