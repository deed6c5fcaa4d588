/*
 * Drives the physician-change screen through an AppDevice session by sending text commands and
 * asserting on the screen dump each command returns. The dump's first line names the foreground
 * activity. Each device test logs a user in before sending the Start command, sometimes with
 * extras appended. The closing theories call CommonFieldValidator directly. They compare the first
 * error message, or null when there is none, with the constants the validator exposes.
 */
using Mobile.BLL.Common.Validation.Validators;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>
    /// The primary-care-physician screen's jobs on the device against the server replacement (entry
    /// mode from the login settings, directory search, manual entry, cancel), then the field rules
    /// the manual entry rests on. A screen started by the device has no caller, so its result shows
    /// in the device's "returned" note.
    /// </summary>
    [Collection("ServiceConfiguration")]
    public class PcpChangeTests
    {
        /// <summary>
        /// Command that opens the screen; extras such as a serialized physician are appended after
        /// a single space.
        /// </summary>
        private const string Start = "start PcpChangeActivity";

        /// <summary>
        /// The dump names the foreground activity on its first line, so StartsWith on this result
        /// shows which screen is on top, e.g. HomeActivity once the screen has returned.
        /// </summary>
        private static string Top(string screen)
        {
            return screen.Split('\n')[0];
        }

        /// <summary>
        /// The three users cover each entry mode the settings allow: both modes (radio group shown,
        /// search first), search only, and manual form only; neither single-mode user gets the
        /// radio group.
        /// </summary>
        [Theory]
        [InlineData("jane", true, "etSearch")]
        [InlineData("ben", false, "etSearch")]
        [InlineData("ana", false, "etFirstName")]
        public void EntryModeFollowsTheUsersLoginSettings(string user, bool choice, string shownField)
        {
            using (var app = new AppDevice())
            {
                app.LogIn(user);
                var screen = app.Run(Start);

                Assert.Equal(choice, screen.Contains("rgPcpEntry: RadioGroup"));
                Assert.Contains(shownField + ":", screen);
                // The other mode's field must not appear in the dump: etFirstName when search is
                // expected, etSearch otherwise.
                Assert.DoesNotContain((shownField == "etSearch" ? "etFirstName" : "etSearch") + ":", screen);
            }
        }

        [Fact]
        public void WithBothModesTheRadioGroupSwitchesBetweenSearchAndForm()
        {
            using (var app = new AppDevice())
            {
                app.LogIn();
                app.Run(Start);

                // Checking the manual button swaps in the form and drops the search field;
                // checking search swaps them back.
                var screen = app.Run("check rdPcpManual");
                Assert.Contains("etLastName:", screen);
                Assert.DoesNotContain("etSearch:", screen);
                screen = app.Run("check rdPcpSearch");
                Assert.Contains("etSearch:", screen);
                Assert.DoesNotContain("etLastName:", screen);
            }
        }

        [Fact]
        public void AHandedInPhysicianFillsTheFormUnlessItCameFromAFile()
        {
            // {0} is a marker filled with Replace, not string.Format: the literal carries its own
            // braces, which string.Format would reject with a FormatException.
            const string Pcp = "\"SelectedPcp={'FirstName':'Grace','LastName':'Kim','State':'OR','PhoneNumber':'5035550161'{0}}\"";
            using (var app = new AppDevice())
            {
                app.LogIn();

                // Without the file flag the handed-in physician switches the screen to manual mode
                // and fills the form: the stored digits come back as a formatted phone, and the
                // state shows as the spinner's selected text.
                var screen = app.Run(Start + " " + Pcp.Replace("{0}", ""));
                Assert.Contains("rdPcpManual: RadioButton \"Enter manually\" [checked]", screen);
                Assert.Contains("etFirstName: TextInputEditText \"Grace\"", screen);
                Assert.Contains("android:text1: TextView \"OR\"", screen);
                Assert.Contains("etPhone: TextInputEditText \"(503) 555-0161\"", screen);

                // Back closes the first screen, so the next start opens a fresh one rather than
                // reusing the filled form.
                app.Run("back");
                // With IsUploadedFromFile true, the first-name field shows only its hint even
                // after switching to manual, so none of the handed-in values were copied into the
                // form.
                screen = app.Run(Start + " " + Pcp.Replace("{0}", ",'IsUploadedFromFile':true"), "check rdPcpManual");
                Assert.Contains("etFirstName: TextInputEditText hint \"First name\"", screen);
            }
        }

        [Fact]
        public void SearchListsMatchesAfterAPauseAndATapReturnsThatPhysician()
        {
            using (var app = new AppDevice())
            {
                app.LogIn("ben");
                app.Run(Start, "type etSearch smi");

                // The search runs only after typing pauses, so the wait is what lets rows appear;
                // three letters match two physicians and leave out a third.
                var screen = app.Run("wait 1000");
                Assert.Contains("row 0: LinearLayout", screen);
                Assert.Contains("tvPcpName: TextView \"Helen Smith\"", screen);
                Assert.Contains("tvPcpName: TextView \"Robert Smithers\"", screen);
                Assert.DoesNotContain("Priya", screen);

                // Tapping a row closes the screen at once, and the Home dump carries the returned
                // physician serialized as JSON.
                screen = app.Run("tap \"Robert Smithers\"");
                Assert.StartsWith("HomeActivity", Top(screen));
                Assert.Contains("! PcpChangeActivity returned Ok: SelectedPcp={\"FirstName\":\"Robert\",\"LastName\":\"Smithers\",\"PracticeName\":\"Lakeside Internal Medicine\"", screen);
            }
        }

        [Fact]
        public void SearchNeedsTwoLettersShowsWhenNothingMatchesAndClearEmptiesTheField()
        {
            using (var app = new AppDevice())
            {
                app.LogIn("ben");
                app.Run(Start);

                // One letter is below the two-letter minimum, so no search runs and the help text
                // stays.
                var screen = app.Run("type etSearch h", "wait 1000");
                Assert.Contains("tvHelpSearch: TextView \"Type at least two letters of a name or practice to search.\"", screen);

                // Two letters that match nothing replace the help text with the no-match message.
                screen = app.Run("type etSearch zz", "wait 1000");
                Assert.Contains("tvHelpSearch: TextView \"No matching physicians found.\"", screen);

                // This query contains a space and appears in neither listed name, so matching is
                // not limited to names; once the list has rows, the help text is gone.
                screen = app.Run("type etSearch oak street", "wait 1000");
                Assert.Contains("tvPcpName: TextView \"Samuel Ortiz\"", screen);
                Assert.Contains("tvPcpName: TextView \"Helen Smith\"", screen);
                Assert.DoesNotContain("tvHelpSearch", screen);

                // Clear returns the field to its hint, brings back the two-letter help and removes
                // the results list entirely.
                screen = app.Run("tap btnClear");
                Assert.Contains("etSearch: EditText hint", screen);
                Assert.Contains("tvHelpSearch: TextView \"Type at least two letters of a name or practice to search.\"", screen);
                Assert.DoesNotContain("recycler_view", screen);
            }
        }

        [Fact]
        public void AValidFormReturnsThePhysicianWithPlainDigitNumbers()
        {
            using (var app = new AppDevice())
            {
                app.LogIn("ana");
                // Only a practice name is given, which satisfies the last-name-or-practice rule;
                // the state is picked by tapping the spinner and then its item.
                app.Run(Start, "type etPracticeName Lakeview Clinic", "type etCity Chicago", "tap etState", "tap IL",
                    "type etZip 60614");

                // Digits typed into the phone field are shown formatted as they are entered.
                var screen = app.Run("type etPhone 3125550199", "type etFax 3125550198");
                Assert.Contains("etPhone: TextInputEditText \"(312) 555-0199\"", screen);
                Assert.Contains("android:text1: TextView \"IL\"", screen);

                screen = app.Run("tap btnSave");
                Assert.StartsWith("HomeActivity", Top(screen));
                Assert.Contains("returned Ok: SelectedPcp=", screen);
                Assert.Contains("\"PracticeName\":\"Lakeview Clinic\"", screen);
                // In the returned JSON, phone and fax are bare ten-digit strings with the display
                // formatting removed, next to state and ZIP.
                Assert.Contains("\"State\":\"IL\",\"ZipCode\":\"60614\",\"PhoneNumber\":\"3125550199\",\"FaxNumber\":\"3125550198\"", screen);
            }
        }

        [Fact]
        public void BadFieldsShowTheirErrorsAndNoFaxAsksBeforeReturning()
        {
            using (var app = new AppDevice())
            {
                app.LogIn("ana");
                app.Run(Start);

                // An empty form fails the shared rule: last name and practice name get the same
                // error, because either one would be enough.
                var screen = app.Run("tap btnSave");
                Assert.Contains("etLastName: TextInputEditText hint \"Last name\" [error: Enter a last name or a practice name.]", screen);
                Assert.Contains("etPracticeName: TextInputEditText hint \"Practice name\" [error: Enter a last name or a practice name.]", screen);

                // Each bad field keeps its own error and the screen stays on top: four ZIP digits,
                // nine phone digits (shown partly formatted), and a fax containing letters.
                screen = app.Run("type etLastName Carter", "type etZip 1234", "type etPhone 555201334", "type etFax 12ab", "tap btnSave");
                Assert.StartsWith("PcpChangeActivity", Top(screen));
                Assert.Contains("etZip: TextInputEditText \"1234\" [error: Enter a 5-digit ZIP code or ZIP+4.]", screen);
                Assert.Contains("etPhone: TextInputEditText \"(555) 201-334\" [error: Enter a 10-digit phone number.]", screen);
                Assert.Contains("etFax: TextInputEditText \"12ab\" [error: Enter a 10-digit fax number.]", screen);

                // type with no text clears the fax; the other fields now pass, so saving asks
                // about the missing fax instead of returning, and Close keeps the screen open.
                screen = app.Run("type etZip 60614", "type etPhone 3125550199", "type etFax", "tap btnSave");
                Assert.Contains("dialog: \"No Fax Number\"", screen);
                Assert.StartsWith("PcpChangeActivity", Top(app.Run("tap Close")));

                // Continue accepts the missing fax, and the result carries FaxNumber as an empty
                // string.
                screen = app.Run("tap btnSave", "tap Continue");
                Assert.StartsWith("HomeActivity", Top(screen));
                Assert.Contains("\"LastName\":\"Carter\"", screen);
                Assert.Contains("\"FaxNumber\":\"\"", screen);
            }
        }

        [Fact]
        public void BackCancels()
        {
            using (var app = new AppDevice())
            {
                app.LogIn();
                app.Run(Start, "type etSearch smi", "wait 1000");

                // Leaving through the Home menu item, even with results on screen, reports
                // Canceled in the device note.
                var screen = app.Run("menu home");
                Assert.StartsWith("HomeActivity", Top(screen));
                Assert.Contains("! PcpChangeActivity returned Canceled", screen);

                // Back also closes the screen, and no Ok result is reported.
                screen = app.Run(Start, "back");
                Assert.StartsWith("HomeActivity", Top(screen));
                Assert.DoesNotContain("returned Ok", screen);
            }
        }

        /// <summary>
        /// Empty passes when optional, but whitespace-only input fails as missing when required,
        /// and four digits fail as neither a ZIP nor a ZIP+4.
        /// </summary>
        [Theory]
        [InlineData("60614", false, null)]
        [InlineData("", false, null)]
        [InlineData("  ", true, CommonFieldValidator.ErrorPostalCodeRequired)]
        [InlineData("6061", false, CommonFieldValidator.ErrorPostalCodeInvalid)]
        public void PostalCodeIsAZipOrZipPlusFour(string zip, bool required, string error)
        {
            var result = CommonFieldValidator.ValidatePostalCode(zip, required);
            // HasErrors selects the first message or null, so the null InlineData cases are inputs
            // that pass.
            Assert.Equal(error, result.HasErrors() ? result.GetErrorMessages()[0].Message : null);
        }

        /// <summary>
        /// In US mode, numbers pass with or without a leading 1 or +1, and null passes when
        /// optional. Empty fails when required, and so do an area code starting with 1, a letter O
        /// for a zero, and a foreign number. With international allowed the foreign number passes,
        /// but a too-short number and a plus inside the digits still fail.
        /// </summary>
        [Theory]
        [InlineData("(312) 555-0199", false, false, null)]
        [InlineData("1 (312) 555-0199", false, false, null)]
        [InlineData("+1 312 555 0199", false, false, null)]
        [InlineData(null, false, false, null)]
        [InlineData("", true, false, CommonFieldValidator.ErrorPhoneNumberRequired)]
        [InlineData("(112) 555-0199", false, false, CommonFieldValidator.ErrorPhoneNumberInvalid)]
        [InlineData("312-555-O199", false, false, CommonFieldValidator.ErrorPhoneNumberInvalid)]
        [InlineData("+44 20 7946 0958", false, false, CommonFieldValidator.ErrorPhoneNumberInvalid)]
        [InlineData("+44 20 7946 0958", false, true, null)]
        [InlineData("+44 1234", false, true, CommonFieldValidator.ErrorPhoneNumberInvalid)]
        [InlineData("312+5550199", false, true, CommonFieldValidator.ErrorPhoneNumberInvalid)]
        public void PhoneNumberIsUsUnlessInternationalIsAllowed(string phone, bool required, bool international, string error)
        {
            var result = CommonFieldValidator.ValidatePhoneNumber(phone, required, international);
            Assert.Equal(error, result.HasErrors() ? result.GetErrorMessages()[0].Message : null);
        }

        /// <summary>
        /// Fax has no international flag, so the foreign number that the phone check accepts with
        /// that flag is refused here; empty fails only when required.
        /// </summary>
        [Theory]
        [InlineData("(312) 555-0198", false, null)]
        [InlineData("", false, null)]
        [InlineData("", true, CommonFieldValidator.ErrorFaxNumberRequired)]
        [InlineData("+44 20 7946 0958", false, CommonFieldValidator.ErrorFaxNumberInvalid)]
        public void FaxNumberIsAUsNumber(string fax, bool required, string error)
        {
            var result = CommonFieldValidator.ValidateFaxNumber(fax, required);
            Assert.Equal(error, result.HasErrors() ? result.GetErrorMessages()[0].Message : null);
        }

        /// <summary>
        /// Parsing drops the leading blank, spaces, brackets and dashes but keeps a leading plus,
        /// so the international input becomes + and its digits; null stays null.
        /// </summary>
        [Theory]
        [InlineData("(312) 555-0199", "3125550199")]
        [InlineData(" +44 20 7946 0958", "+442079460958")]
        [InlineData(null, null)]
        public void ParsedNumbersKeepOnlyTheirDigits(string typed, string stored)
        {
            Assert.Equal(stored, CommonFieldValidator.ParsePhoneNumber(typed));
        }
    }
}
