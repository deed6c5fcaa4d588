/*
 * Drives the demographics screen with text commands for jane and tim. It checks the question list,
 * the answer dialog, the server's copy of the answers, and where the wizard flags lead. Questions
 * pairs each question_name line with the label of the answer button after it. Choices reads the
 * rows of the dialog in front, and ServerAnswers reads the answers back through ServerGet, so a
 * test can tell what was saved from what is only shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>
    /// The patient-demographics screen (PatientDemographicsActivity) and its question dialog on the
    /// device against the server replacement, as jane runs them, and the rule that every question
    /// needs an answer before saving. A screen started by the device has no caller, so its result
    /// shows in the device's "returned" note.
    /// </summary>
    [Collection("ServiceConfiguration")]
    public class PatientDemographicsTests
    {
        /// <summary>
        /// Jane starts with two of the three questions answered; tim's answers are all set by the
        /// wizard test.
        /// </summary>
        private const string Jane = "start PatientDemographicsActivity PatientIdEncrypted=P-jane-1c2d";
        private const string Tim = "start PatientDemographicsActivity PatientIdEncrypted=P-tim-5e6f";

        private static string Quoted(string line)
        {
            int first = line.IndexOf('"');
            return line.Substring(first + 1, line.LastIndexOf('"') - first - 1);
        }

        /// <summary>The questions of the screen, each "question: answer" as its button shows it.</summary>
        private static List<string> Questions(string screen)
        {
            var questions = new List<string>();
            foreach (string line in AppDevice.Lines(screen).Select(l => l.Trim()))
            {
                // The button label follows its question, so an unanswered one reads "Ethnicity:
                // (not answered)".
                if (line.StartsWith("question_name: TextView ", StringComparison.Ordinal))
                    questions.Add(Quoted(line));
                else if (line.StartsWith("question_answer_button: Button ", StringComparison.Ordinal))
                    questions[questions.Count - 1] += ": " + Quoted(line);
            }
            return questions;
        }

        /// <summary>The choices of the dialog in front, a checked one marked with "*".</summary>
        private static List<string> Choices(string screen)
        {
            // Everything before the first dialog line is skipped, and a row ending in [checked]
            // gets a trailing "*".
            return AppDevice.Lines(screen).SkipWhile(l => !l.StartsWith("dialog: ", StringComparison.Ordinal))
                .Where(l => l.StartsWith("  row ", StringComparison.Ordinal))
                .Select(l => Quoted(l) + (l.EndsWith("[checked]", StringComparison.Ordinal) ? "*" : "")).ToList();
        }

        /// <summary>A patient's answers as the server keeps them: "Name=value, value" each.</summary>
        private static List<string> ServerAnswers(AppDevice app, string patientIdEncrypted)
        {
            // The values in ValueAsList are joined by comma and space, so two races read
            // "Race=Asian, White". Jane's unanswered Ethnicity does not appear, as the later
            // assertion shows.
            return app.ServerGet("/api/patient/demographics?patientIdEncrypted=" + patientIdEncrypted).GetProperty("Answers").EnumerateArray()
                .Select(a => a.GetProperty("Name").GetString() + "=" + string.Join(", ", a.GetProperty("ValueAsList").EnumerateArray().Select(v => v.GetString())))
                .ToList();
        }

        [Fact]
        public void OpeningListsEachQuestionWithItsAnswerOrNotAnswered()
        {
            using var app = AppDevice.SignedIn();

            string screen = app.Run(Jane);

            Assert.StartsWith("PatientDemographicsActivity: \"Demographics\"", screen);
            // A multi-select answer shows its picks joined with a comma.
            Assert.Equal(new[] { "Preferred language: English", "Race: Asian, White", "Ethnicity: (not answered)" }, Questions(screen));
        }

        [Fact]
        public void ASinglePickClosesTheDialogAndMultiSelectPicksShowJoinedOnOk()
        {
            using var app = AppDevice.SignedIn();
            app.Run(Jane);

            // "#0" picks the first answer button, and the current answer is the checked row.
            Assert.Equal(new[] { "English*", "Spanish", "French", "Other" }, Choices(app.Run("tap question_answer_button#0")));
            // A single-choice dialog closes on the tap, and the label updates at once.
            string picked = app.Run("tap Spanish");
            Assert.DoesNotContain("dialog:", picked);
            Assert.Equal("Preferred language: Spanish", Questions(picked)[0]);

            // Taps in a multi-select dialog toggle: Black becomes checked and White unchecked, and
            // Cancel drops both changes.
            app.Run("tap question_answer_button#1", "tap \"Black or African American\"", "tap White");
            Assert.Equal("Race: Asian, White", Questions(app.Run("tap Cancel"))[1]);
            app.Run("tap question_answer_button#1", "tap \"Black or African American\"", "tap White");
            // The same toggles followed by OK keep Asian, add Black, drop White, and close the
            // dialog.
            string joined = app.Run("tap OK");

            Assert.DoesNotContain("dialog:", joined);
            Assert.Equal("Race: Asian, Black or African American", Questions(joined)[1]);
        }

        [Fact]
        public void SavingKeepsTheAnswersOnTheServer()
        {
            using var app = AppDevice.SignedIn();
            app.Run(Jane, "tap question_answer_button#2", "tap \"Not Hispanic or Latino\"", "tap question_answer_button#0", "tap French");

            string saved = app.Run("tap update_demographics_button");

            // Saving stays on the screen and shows no dialog.
            Assert.StartsWith("PatientDemographicsActivity:", saved);
            Assert.DoesNotContain("dialog:", saved);
            // Reopening after back shows all three values as they were saved.
            Assert.Equal(new[] { "Preferred language: French", "Race: Asian, White", "Ethnicity: Not Hispanic or Latino" }, Questions(app.Run("back", Jane)));
        }

        [Fact]
        public void AQuestionLeftOrClearedToNoAnswerStopsTheSaveWithTheAlert()
        {
            using var app = AppDevice.SignedIn();
            // Ethnicity is still unanswered, so the save below is refused.
            app.Run(Jane, "tap question_answer_button#0", "tap Spanish");

            string refused = app.Run("tap update_demographics_button");
            // Joining the lines with \n keeps the check free of line endings.
            Assert.Contains("dialog: \"Demographics\"\n  Please answer every question before saving.\n  [OK]", string.Join("\n", AppDevice.Lines(refused)));

            // Unchecking both races leaves Race with no pick, which shows as not answered after
            // OK.
            app.Run("tap OK", "tap question_answer_button#2", "tap \"Prefer not to say\"", "tap question_answer_button#1", "tap Asian", "tap White");
            string cleared = app.Run("tap OK");
            Assert.Equal("Race: (not answered)", Questions(cleared)[1]);
            Assert.Contains("Please answer every question before saving.", app.Run("tap update_demographics_button"));

            // Neither refused save reached the server: it still holds jane's opening answers, not
            // Spanish.
            Assert.Equal(new[] { "PreferredLanguage=English", "Race=Asian, White" }, ServerAnswers(app, "P-jane-1c2d"));
        }

        [Fact]
        public void TheWizardOpensTheMedicalHistoryAndHandsItsOkResultBack()
        {
            using var app = AppDevice.SignedIn();
            // Answers all three questions for tim, who starts with none; the string is split on
            // "|" into separate commands.
            const string answerAll = "tap question_answer_button#0|tap Other|tap question_answer_button#1|tap Asian|tap OK|tap question_answer_button#2|tap \"Hispanic or Latino\"";

            // The start command comes first, so the answers act on the screen it opened.
            app.Run(new[] { Tim + " SetupWizard=true" }.Concat(answerAll.Split('|')).ToArray());
            // Under SetupWizard a save opens the shared medical history on top.
            Assert.StartsWith("MedicalInfoActivity: \"Shared Medical History\"", app.Run("tap update_demographics_button"));
            Assert.StartsWith("PatientDemographicsActivity:", app.Run("back"));
            // The answers were saved before the wizard moved on.
            Assert.Equal(new[] { "PreferredLanguage=Other", "Race=Asian", "Ethnicity=Hispanic or Latino" }, ServerAnswers(app, "P-tim-5e6f"));

            // Jane is reopened with both wizard flags, and her missing ethnicity is answered.
            app.Run("back", Jane + " SetupWizard=true UpdateMedicalProfileFromEvisitPatientWizard=true", "tap question_answer_button#2", "tap \"Prefer not to say\"");
            Assert.StartsWith("MedicalInfoActivity:", app.Run("tap update_demographics_button"));
            // Submitting the history closes both screens, and demographics hands back the Ok as
            // its own result.
            string handedBack = app.Run("menu actionRightSubmit");

            Assert.StartsWith("HomeActivity:", handedBack);
            Assert.Contains("! PatientDemographicsActivity returned Ok: UpdatedMedicalInfo=True", handedBack);
        }

        [Fact]
        public void TheWizardHandsOkBackWhenTheHistoryIsSavedFromItsUnsavedChangesPrompt()
        {
            using var app = AppDevice.SignedIn();
            // Changing the history and pressing back brings up its unsaved-changes prompt.
            app.Run(Jane + " SetupWizard=true UpdateMedicalProfileFromEvisitPatientWizard=true", "tap question_answer_button#2", "tap \"Prefer not to say\"", "tap update_demographics_button", "check rbYes#2", "back");

            // OK there saves and leaves, and demographics still returns Ok but with
            // UpdatedMedicalInfo=False, unlike the submit path.
            Assert.Contains("! PatientDemographicsActivity returned Ok: UpdatedMedicalInfo=False", app.Run("tap OK"));
        }
    }
}
