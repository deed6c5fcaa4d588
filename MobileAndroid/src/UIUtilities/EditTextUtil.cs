using Android.Views;
using Android.Widget;
using Mobile.Util.Common.Validation;

namespace Mobile.Android.UIUtilities
{
    /// <summary>
    /// Shows a field's validation result in the error text and icon beside it.
    /// </summary>
    public class EditTextUtil
    {
        private readonly EditText _field;
        private readonly TextView _errorText;
        private readonly TextView _errorIcon;

        public EditTextUtil(EditText field, TextView errorText, TextView errorIcon)
        {
            _field = field;
            _errorText = errorText;
            _errorIcon = errorIcon;
        }

        /// <summary>
        /// Shows the first rule the text breaks, or hides the error; true when the text is valid.
        /// </summary>
        public bool DisplayValidation(ValidationContainer container)
        {
            if (container.IsValid)
            {
                _errorText.Visibility = ViewStates.Gone;
                _errorIcon.Visibility = ViewStates.Gone;
                return true;
            }

            _errorText.Text = UIHelper.GetValidationText(_field.Context, container.Messages[0]);
            _errorText.Visibility = ViewStates.Visible;
            _errorIcon.Visibility = ViewStates.Visible;
            return false;
        }

        /// <summary>
        /// Shows the strength of the password typed so far in the error text.
        /// </summary>
        public void DisplayPasswordStrength(ValidationContainer container)
        {
            var context = _field.Context;
            var strength = context.Resources.GetIdentifier("password_strength_" + container.Strength.ToString().ToLower(), "string", context.PackageName);
            _errorText.Text = context.GetString(Resource.String.password_strength, context.GetString(strength));
            _errorText.Visibility = ViewStates.Visible;
            _errorIcon.Visibility = container.IsValid ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
