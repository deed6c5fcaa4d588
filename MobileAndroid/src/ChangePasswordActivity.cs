/*
 * Collects the current, new and confirmed passwords and submits them through
 * UserAccount.ChangePassword. OnCreate reads whether the change was required, wires the fields
 * through BuildFields, then hooks up the button. Each edit re-runs TryEnableSubmit, which keeps
 * the button enabled only while all three fields hold non-blank text; the new-password field also
 * redraws a strength indicator. On submit, ValidateFields marks every invalid field, and the
 * service is called only if all three pass. A success alert closes the activity when dismissed and
 * returns Result.Ok only if the change was required.
 */
using System;

using Android.App;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Content.PM;
using Mobile.Android.UIUtilities;
using ToolbarCompat = Android.Support.V7.Widget.Toolbar;
using Android.Widget;
using Mobile.BLL.Common.BusinessObjects;
using Mobile.DOL.Common;
using Mobile.Util.Common.Logging;
using System.Threading.Tasks;
using Mobile.Util.Common.Validation;

namespace Mobile.Android
{
    /// <summary>
    /// Activity the user will interact with when they wish to
    /// change their password.  Validates the current, new and
    /// confirmed passwords before submitting the change
    /// </summary>
    [Activity(Theme = "@style/DORVINIXTheme.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ChangePasswordActivity : BaseActivity
    {
		private EditText _txtCurrentPassword;
		private EditTextUtil _txtCurrentPasswordUtil;
		private EditText _txtNewPassword;
		private EditTextUtil _txtNewPasswordUtil;
		private EditText _txtConfirmPassword;
		private EditTextUtil _txtConfirmPasswordUtil;
		private Button _btnChangePassword;
        /// <summary>
        /// Taken from the intent. When true, a successful change calls SetResult(Result.Ok) before
        /// finishing, so a caller that started this activity for a result receives Ok.
        /// </summary>
        private bool _passwordChangeRequired;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ChangePasswordActivity);

            var toolbar = FindViewById<ToolbarCompat>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
			SupportActionBar.SetTitle(Resource.String.settings_change_password_button_change_password);
            SupportActionBar.SetDisplayShowHomeEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // Defaults to false when the extra is absent, and then no result is set on success.
            _passwordChangeRequired = Intent.GetBooleanExtra(ApplicationSession.EXTRA_PASSWORD_CHANGE_REQUIRED, false);

            // Must run before the click handler and TryEnableSubmit below, because both read the
            // EditText fields it assigns.
            BuildFields();

			_btnChangePassword = FindViewById<Button>(Resource.Id.button_change_password);
            _btnChangePassword.Click += async (object sender, EventArgs e) =>
            {
                await OnChangePasswordClicked();
            };

            // Sets the button's starting state from the fields' current text, so it starts
            // disabled unless all three already hold text.
            TryEnableSubmit();
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        /// <summary>
        /// The hardware back press goes through the base class's GoBackRequested instead of the
        /// default finish.
        /// </summary>
        public override void OnBackPressed()
        {
            GoBackRequested();
        }

        private void OnBackButtonClicked(object sender, EventArgs e)
        {
            GoBackRequested();
        }

		private async Task OnChangePasswordClicked()
		{
            try
            {
				// A failed validation returns before any request is made; the error text that
				// ValidateFields set stays on screen.
				if (!ValidateFields())
                    return;

                string loadingMsg = GetString(Resource.String.message_default_loading);
                string loadingTitle = GetString(Resource.String.progress_please_wait);

                UserAccount user = new UserAccount();
				ServiceResponse response;
                // Disposing the ProgressView when the awaited call returns or throws removes it
                // before any alert below is shown.
                using (new ProgressView(this, loadingMsg, loadingTitle))
                {
					response = await user.ChangePassword(_txtCurrentPassword.Text, _txtNewPassword.Text, _txtConfirmPassword.Text);
                }

				if (response.Successful)
                {
                    Logger.Instance.Info("Password successfully changed.");

					// The activity finishes only from the alert's callback, so the user must
					// acknowledge the success first.
					MessageAlert.ShowAlertOk(this, Resource.String.general_success, Resource.String.settings_change_password_message_change_success, () => 
                    {
                        if (_passwordChangeRequired)
                            SetResult(Result.Ok);

						Finish();
                    });
                }
                else
                {
					// On failure the activity stays open and the response's messages are shown, so
					// the user can correct the input and retry.
					MessageAlert.ShowAlertOKForErrorCode(this, Resource.String.dialog_message_default_error, response.Messages);
                }
            }
            catch (Exception x)
            {
				// Exceptions from the service call or from reading the response end here; they are
				// logged and a generic error is shown.
				Logger.Instance.Error(x, "Failed to change password");
				MessageAlert.ShowAlertOk(this, Resource.String.dialog_message_default_error, Resource.String.error_parse_service_response);
            }
		}

		/// <summary>
		/// Pairs each EditText with its error text and error icon in an EditTextUtil. If a lookup
		/// throws, the exception is logged and later fields stay null, which TryEnableSubmit checks
		/// for.
		/// </summary>
		private void BuildFields()
		{
			try
			{
				_btnChangePassword = FindViewById<Button>(Resource.Id.button_change_password);

				TextView txtCurrentPasswordError = FindViewById<TextView>(Resource.Id.text_current_password_error);
                _txtCurrentPassword = FindViewById<EditText>(Resource.Id.text_current_password);
                TextView txtCurrentPasswordErrorIcon = FindViewById<TextView>(Resource.Id.text_current_password_error_icon);
				_txtCurrentPasswordUtil = new EditTextUtil(_txtCurrentPassword, txtCurrentPasswordError, txtCurrentPasswordErrorIcon);
                _txtCurrentPassword.TextChanged += OnTextChanged;

                TextView txtNewPasswordError = FindViewById<TextView>(Resource.Id.text_new_password_error);
				_txtNewPassword = FindViewById<EditText>(Resource.Id.text_new_password);
                TextView txtNewPasswordErrorIcon = FindViewById<TextView>(Resource.Id.text_new_password_error_icon);
                _txtNewPasswordUtil = new EditTextUtil(_txtNewPassword, txtNewPasswordError, txtNewPasswordErrorIcon);
                _txtNewPassword.TextChanged += OnNewPasswordTextChanged;

                TextView txtConfirmPasswordError = FindViewById<TextView>(Resource.Id.text_confirm_password_error);
				_txtConfirmPassword = FindViewById<EditText>(Resource.Id.text_confirm_password);
				TextView txtConfirmPasswordErrorIcon = FindViewById<TextView>(Resource.Id.text_confirm_password_error_icon);
				_txtConfirmPasswordUtil = new EditTextUtil(_txtConfirmPassword, txtConfirmPasswordError, txtConfirmPasswordErrorIcon);
                _txtConfirmPassword.TextChanged += OnTextChanged;
			}
			catch (Exception x)
			{
				Logger.Instance.Error(x, "Build fields failed");
			}
		}

        private void OnNewPasswordTextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            try
			{
                // The strength check runs on every keystroke and only updates the display; it does
                // not block submit, which relies on ValidateFields.
                ValidationContainer container = UserAccount.ValidatePasswordStrength(_txtNewPassword.Text);

				_txtNewPasswordUtil.DisplayPasswordStrength(container);

				TryEnableSubmit();
            }
            catch (Exception x)
            {
                Logger.Instance.Error(x, "On new password text changed");
            }
        }

        private void OnTextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            TryEnableSubmit();
        }

		/// <summary>
		/// Example: current "abc", new "   ", confirm "x" leaves the button disabled, because the
		/// new password is only whitespace.
		/// </summary>
		private void TryEnableSubmit()
		{
			try
			{
				if (_txtCurrentPassword == null || _txtNewPassword == null || _txtConfirmPassword == null)
				{
					_btnChangePassword.Enabled = false;
					return;
				}

				if (!String.IsNullOrWhiteSpace(_txtCurrentPassword.Text) && !String.IsNullOrWhiteSpace(_txtNewPassword.Text) && !String.IsNullOrWhiteSpace(_txtConfirmPassword.Text))
                    _btnChangePassword.Enabled = true;
                else
                    _btnChangePassword.Enabled = false;
			}
            catch (Exception x)
            {
                Logger.Instance.Error(x, "Try enable change password");
            }
		}

		/// <summary>
		/// All three validators run without stopping at the first failure, so every invalid field
		/// shows its message at once. The confirm check is given the new password to compare
		/// against. Any exception returns false, which blocks the submit.
		/// </summary>
		private bool ValidateFields()
        {
            try
            {
                bool isValid = true;

                ValidationContainer container = UserAccount.ValidateCurrentPassword(_txtCurrentPassword.Text);
				if (!_txtCurrentPasswordUtil.DisplayValidation(container))
                    isValid = false;

                container = UserAccount.ValidateNewPassword(_txtNewPassword.Text);
                if (!_txtNewPasswordUtil.DisplayValidation(container))
                    isValid = false;

                container = UserAccount.ValidateConfirmPassword(_txtConfirmPassword.Text, _txtNewPassword.Text);
                if (!_txtConfirmPasswordUtil.DisplayValidation(container))
                    isValid = false;

                return isValid;
            }
            catch (Exception x)
            {
                Logger.Instance.Error(x, "Validate fields failed");

                return false;
            }
        }
    }
}
