/*
 * Drives the shared medical history screen with text commands sent to an AppDevice. It checks the
 * screen text each Run call returns, and in one test also reads the patient record back through
 * ServerGet. Each test opens its own device in a using declaration: most use AppDevice.SignedIn,
 * and one logs in as mark. Rows, Questions, DialogRows and DialogOrList pick rows out of the
 * screen text by their prefix and indentation. Commands act on whatever screen the earlier
 * commands left, whether they come in one Run call or across several.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>
    /// The shared medical history (MedicalInfoActivity) and the screens it opens, on the device host
    /// against the server replacement, as a signed-in user runs them.
    /// </summary>
    [Collection("ServiceConfiguration")]
    public class MedicalInfoTests
    {
        /// <summary>
        /// Jane opens an adult patient. TimAsChild opens tim with IsChild=true, which the last test
        /// shows swaps in the child questions.
        /// </summary>
        private const string Jane = "start MedicalInfoActivity PatientIdEncrypted=P-jane-1c2d";
        private const string TimAsChild = "start MedicalInfoActivity PatientIdEncrypted=P-tim-5e6f IsChild=true";

        /// <summary>The rows of a list of the screen: "name" or "name (details)".</summary>
        private static List<string> Rows(string screen, string list)
        {
            var rows = new List<string>();
            string[] lines = AppDevice.Lines(screen);
            // The list is found by its exact header line, indented by two spaces. Its rows are the
            // lines after it indented by four or more spaces, so the loop stops at the next
            // two-space sibling or at the end of the screen.
            int i = Array.IndexOf(lines, "  " + list + ": RecyclerView");
            // A missing list fails here with the whole screen as the message; otherwise IndexOf's
            // -1 would become 0 and the scan would start at the top of the screen.
            Assert.True(i >= 0, screen);
            for (i++; i < lines.Length && lines[i].StartsWith("    ", StringComparison.Ordinal); i++)
            {
                string line = lines[i].Trim();
                // A title line starts a new row and a detail line is appended to the row before
                // it, so title "Peanuts" followed by detail "Swelling" gives "Peanuts (Swelling)".
                // A detail with no title before it throws, since rows is still empty.
                if (line.StartsWith("txtItemTitle: TextView ", StringComparison.Ordinal))
                    rows.Add(Quoted(line));
                else if (line.StartsWith("txtItemDetail: TextView ", StringComparison.Ordinal))
                    rows[rows.Count - 1] += " (" + Quoted(line) + ")";
            }
            return rows;
        }

        /// <summary>The social-history questions shown, each with its answer (Yes, No or "").</summary>
        private static List<string> Questions(string screen)
        {
            var questions = new List<string>();
            // Lines are trimmed first, so unlike Rows this ignores nesting depth.
            foreach (string line in AppDevice.Lines(screen).Select(l => l.Trim()))
            {
                // Each question starts an entry ending in a colon, and a checked line whose id
                // starts with rb appends its label. An unanswered question therefore stays as "Do
                // you use tobacco?:" with nothing after the colon.
                if (line.StartsWith("txtQuestion: TextView ", StringComparison.Ordinal))
                    questions.Add(Quoted(line) + ":");
                else if (line.StartsWith("rb", StringComparison.Ordinal) && line.EndsWith("[checked]", StringComparison.Ordinal))
                    questions[questions.Count - 1] += " " + Quoted(line);
            }
            return questions;
        }

        /// <summary>The items of the list dialog in front.</summary>
        private static List<string> DialogRows(string screen)
        {
            // Skips to the first line starting with "dialog: " and keeps only the lines after it
            // with the exact two-space row indent. With no dialog on the screen the result is
            // empty.
            return AppDevice.Lines(screen).SkipWhile(l => !l.StartsWith("dialog: ", StringComparison.Ordinal))
                .Where(l => l.StartsWith("  row ", StringComparison.Ordinal)).Select(Quoted).ToList();
        }

        private static string Quoted(string line)
        {
            // Takes the text between the first and last double quote, so inner quotes survive:
            // Button "Add "Fish oil"" gives Add "Fish oil". A line with fewer than two quotes
            // makes the length -1, and Substring throws.
            int first = line.IndexOf('"');
            return line.Substring(first + 1, line.LastIndexOf('"') - first - 1);
        }

        [Fact]
        public void OpeningListsThePatientsHistoryAndTheAdultQuestions()
        {
            using var app = AppDevice.SignedIn();

            string screen = app.Run(Jane);

            // The header line carries the screen title in quotes. Medication rows show dosage and
            // frequency together as their detail, joined by a comma.
            Assert.StartsWith("MedicalInfoActivity: \"Shared Medical History\"", screen);
            Assert.Equal(new[] { "Lisinopril 10 mg tablet (1 tablet, Once a day)", "Atorvastatin 20 mg tablet (1 tablet, At bedtime)" }, Rows(screen, "rvMedications"));
            Assert.Equal(new[] { "Penicillin V 250 mg tablet (Hives)", "Peanuts (Swelling)" }, Rows(screen, "rvAllergies"));
            Assert.Equal(new[] { "High blood pressure", "High cholesterol" }, Rows(screen, "rvMedicalConditions"));
            // Jane, opened without IsChild, gets the three adult questions, each answered by the
            // radio marked [checked].
            Assert.Equal(new[] { "Do you drink alcohol?: Yes", "Do you use recreational drugs?: No", "Do you use tobacco?: No" }, Questions(screen));
            // Save lives in the toolbar menu under actionRightSubmit, the id the other tests pass
            // to the menu command.
            Assert.Contains("menu: \"Save\" (actionRightSubmit)", screen);
        }

        [Fact]
        public void APatientNotOnTheAccountShowsTheLoadError()
        {
            using var app = AppDevice.SignedIn();

            // P-mark-90ab is on mark's account, as the physician wizard test shows by logging in
            // as mark; under SignedIn it does not load.
            string screen = app.Run("start MedicalInfoActivity PatientIdEncrypted=P-mark-90ab");

            // Carriage returns are removed so the expected text can join the dialog title and
            // message with \n.
            Assert.Contains("dialog: \"Error\"\n  No such patient on this account.", screen.Replace("\r", ""));
            // No medication row follows the list header, so nothing was loaded.
            Assert.DoesNotContain("rvMedications: RecyclerView\n    row", screen.Replace("\r", ""));
            // After the error the screen must still take input: adding a typed medication while no
            // patient is loaded must not put an exception in the screen text.
            Assert.DoesNotContain("exception", app.Run("tap OK", "tap btnAddMedication", "type etSearch Fish oil", "tap btnAddTyped"));
        }

        [Fact]
        public void AMedicationIsAddedEditedAndRemoved()
        {
            using var app = AppDevice.SignedIn();
            app.Run(Jane, "tap btnAddMedication");

            // Typing cet narrows the search list to its single match.
            string search = app.Run("type etSearch cet");
            Assert.Equal(new[] { "Cetirizine 10 mg tablet" }, DialogOrList(search));
            app.Run("tap \"Cetirizine 10 mg tablet\"", "tap \"Cetirizine 10 mg tablet\"");
            // Saving with no dosage typed is refused, and the error shows on etDosage.
            string refused = app.Run("tap btnSave");
            Assert.Contains("etDosage: EditText hint \"Dosage (e.g. 1 tablet)\" [error: Enter the dosage.]", refused);
            app.Run("type etDosage 1 tablet", "tap \"Once a day\"", "tap btnSave");
            // Holding a row asks to remove it; the Yes in the next call confirms.
            app.Run("hold \"Atorvastatin 20 mg tablet\"");
            string screen = app.Run("tap Yes");

            // Atorvastatin is gone, and the new medication is appended last with the dosage and
            // frequency entered.
            Assert.Equal(new[] { "Lisinopril 10 mg tablet (1 tablet, Once a day)", "Cetirizine 10 mg tablet (1 tablet, Once a day)" }, Rows(screen, "rvMedications"));
        }

        /// <summary>The rows of the medication search list.</summary>
        private static List<string> DialogOrList(string screen)
        {
            // Reads only the listMedications list. It takes the lines right after its header that
            // start with the four-space row indent and stops at the first other line, so an empty
            // search list yields an empty result.
            return AppDevice.Lines(screen).SkipWhile(l => !l.StartsWith("  listMedications: ListView", StringComparison.Ordinal)).Skip(1)
                .TakeWhile(l => l.StartsWith("    row ", StringComparison.Ordinal)).Select(Quoted).ToList();
        }

        [Fact]
        public void ATypedMedicationIsAddedWhenNoneMatches()
        {
            using var app = AppDevice.SignedIn();
            app.Run(Jane, "tap btnAddMedication");

            string search = app.Run("type etSearch Fish oil");
            // Fish oil has no match, so the list is empty and btnAddTyped offers the typed text,
            // quotes included, in its label.
            Assert.Empty(DialogOrList(search));
            Assert.Contains("btnAddTyped: Button \"Add \"Fish oil\"\"", search);
            string screen = app.Run("tap btnAddTyped");

            // A typed medication is added at the end with no detail, so its row has no
            // parentheses.
            Assert.Equal("Fish oil", Rows(screen, "rvMedications").Last());
        }

        [Fact]
        public void AllergiesAreAddedEditedAndRemoved()
        {
            using var app = AppDevice.SignedIn();
            app.Run(Jane);

            // The add button first asks which kind of allergy to add.
            Assert.Equal(new[] { "Drug allergy", "Other allergy" }, DialogRows(app.Run("tap btnAddMedicationAllergy")));
            // A drug allergy is added straight from the drug list, with no reaction.
            app.Run("tap \"Drug allergy\"", "tap \"Amoxicillin 500 mg capsule\"");
            app.Run("tap btnAddMedicationAllergy", "tap \"Other allergy\"");
            // Saving an Other allergy with nothing picked shows Choose an Allergy, and after OK
            // the form stays open for a pick.
            Assert.Contains("dialog: \"Choose an Allergy\"", app.Run("tap btnSave"));
            app.Run("tap OK", "tap Latex", "type etReaction Itching", "tap btnSave");
            // Picking Other and typing a name adds a custom allergy, shown without a reaction.
            app.Run("tap btnAddMedicationAllergy", "tap \"Other allergy\"", "tap Other", "type etOtherAllergy Cat dander", "tap btnSave");
            // Tapping an existing row edits it, and the new reaction replaces Swelling.
            app.Run("tap Peanuts", "type etReaction Throat swelling", "tap btnSave");
            string edited = app.Run("hold \"Penicillin V 250 mg tablet\"");
            Assert.Contains("dialog: \"Please Confirm\"", edited);
            string screen = app.Run("tap Yes");

            // Penicillin is removed and the edited Peanuts keeps its place, so it moves to the
            // top. Added allergies follow in the order they were saved.
            Assert.Equal(new[] { "Peanuts (Throat swelling)", "Amoxicillin 500 mg capsule", "Latex (Itching)", "Cat dander" }, Rows(screen, "rvAllergies"));
        }

        [Fact]
        public void ConditionsAreAddedFromTheListOrTypedAndRemoved()
        {
            using var app = AppDevice.SignedIn();
            // Picking a catalogue condition adds it at once.
            app.Run(Jane, "tap btnAddMedicalCondition", "tap Asthma");

            string typing = app.Run("tap btnAddMedicalCondition", "tap Other");
            // Other opens a text dialog whose OK stays disabled while the text is empty.
            Assert.Contains("dialog: \"Other Condition\"\n  EditText \"\"\n  [Cancel] [OK (disabled)]", typing.Replace("\r", ""));
            // A tap on a disabled button is not performed; the device reports it with a line
            // starting with "!".
            Assert.Contains("! the button OK is disabled", app.Run("tap OK"));
            app.Run("type EditText Seasonal allergies", "tap OK");
            app.Run("hold \"High cholesterol\"");
            string screen = app.Run("tap Yes");

            // The typed condition is stored like a listed one, after Asthma, and the held High
            // cholesterol is gone.
            Assert.Equal(new[] { "High blood pressure", "Asthma", "Seasonal allergies" }, Rows(screen, "rvMedicalConditions"));
        }

        [Fact]
        public void AnsweringTheQuestionsAndSavingIsRefusedWhileOneIsUnanswered()
        {
            using var app = AppDevice.SignedIn();
            app.Run(TimAsChild);

            // TimAsChild has a single question, unanswered, so the submit menu is refused.
            string refused = app.Run("menu actionRightSubmit");
            Assert.Contains("dialog: \"Social History\"\n  Please answer every social history question.", refused.Replace("\r", ""));
            // rbYes answers that question before the submit, and back then leaves; reopening below
            // shows the saved Yes.
            app.Run("tap OK", "check rbYes", "menu actionRightSubmit", "back");

            Assert.Equal(new[] { "Is your child reaching the developmental milestones for their age?: Yes" }, Questions(app.Run(TimAsChild)));
        }

        [Fact]
        public void SavingKeepsTheChangesOnTheServerOnceEach()
        {
            using var app = AppDevice.SignedIn();
            // The search match is added with no dosage. rbNo#0 answers No to the first question,
            // alcohol: "#n" picks the nth control with that id, counting from 0.
            app.Run(Jane, "tap btnAddMedication", "tap \"Ibuprofen 200 mg tablet\"", "check rbNo#0");

            app.Run("menu actionRightSubmit");
            // A second submit must not store the medication twice; the reopened list shows it
            // once.
            app.Run("menu actionRightSubmit");
            // back goes straight home with no unsaved-changes prompt, so the submit left nothing
            // pending.
            string left = app.Run("back");
            Assert.StartsWith("HomeActivity:", left);
            string screen = app.Run(Jane);

            Assert.Equal(new[] { "Lisinopril 10 mg tablet (1 tablet, Once a day)", "Atorvastatin 20 mg tablet (1 tablet, At bedtime)", "Ibuprofen 200 mg tablet" }, Rows(screen, "rvMedications"));
            Assert.Equal("Do you drink alcohol?: No", Questions(screen)[0]);
        }

        [Fact]
        public void TheWizardOpensThePhysicianScreenOrReturnsOkAndRecordsTheUpdate()
        {
            using var app = AppDevice.SignedIn();
            const string wizard = " SetupWizard=true UpdateMedicalProfileFromEvisitPatientWizard=true";

            app.Run(Jane + " SetupWizard=true");
            // With SetupWizard alone, submitting moves on to the primary care physician screen.
            Assert.StartsWith("PcpChangeActivity: \"Primary Care Physician\"", app.Run("menu actionRightSubmit"));
            // The physician screen was pushed on top of the history, so back returns to it.
            Assert.StartsWith("MedicalInfoActivity:", app.Run("back"));
            // Without UpdateMedicalProfileFromEvisitPatientWizard the patient's LastProfileUpdate
            // is still null on the server.
            Assert.Equal(JsonValueKind.Null, app.ServerGet("/api/patient/details?patientIdEncrypted=" + "P-jane-1c2d").GetProperty("LastProfileUpdate").ValueKind);

            // The first back leaves the history, and it is then opened again with both flags.
            app.Run("back", Jane + wizard);
            // With both flags, submit closes the screen with Ok and UpdatedMedicalInfo=True
            // instead of opening the physician screen, and LastProfileUpdate becomes a string.
            Assert.Contains("! MedicalInfoActivity returned Ok: UpdatedMedicalInfo=True", app.Run("menu actionRightSubmit"));
            Assert.Equal(JsonValueKind.String, app.ServerGet("/api/patient/details?patientIdEncrypted=" + "P-jane-1c2d").GetProperty("LastProfileUpdate").ValueKind);
        }

        [Fact]
        public void TheInsuranceStepKeepsTheSubscriberIdSoTheWizardDoesNotAskAgain()
        {
            using var app = AppDevice.SignedIn();
            const string wizard = TimAsChild + " SetupWizard=true UpdateMedicalProfileFromEvisitPatientWizard=true";

            // For tim as a child, answering and submitting under both flags leads to the insurance
            // form with etSubscriberId.
            app.Run(wizard, "check rbYes", "menu actionRightSubmit");
            // Done with no subscriber ID is refused, and the error shows on the field.
            Assert.Contains("etSubscriberId: EditText hint \"Subscriber ID\" [error: Enter the subscriber ID.]", app.Run("tap btnDone"));
            Assert.Contains("! MedicalInfoActivity returned Ok", app.Run("type etSubscriberId SUB-77", "tap btnDone"));
            // A second wizard run returns Ok on submit at once, so the kept subscriber ID skips
            // the insurance step.
            Assert.Contains("! MedicalInfoActivity returned Ok: UpdatedMedicalInfo=True", app.Run(wizard, "menu actionRightSubmit"));

            // InsuranceActivity opened for a patient not on the account ends with the load error
            // once Done is tapped.
            Assert.Contains("No such patient on this account.", app.Run("start InsuranceActivity PatientIdEncrypted=P-mark-90ab", "type etSubscriberId X1", "tap btnDone"));
        }

        [Fact]
        public void TheWizardAsksForThePhysicianWhenTheSettingsRequireIt()
        {
            using var app = new AppDevice();
            // Logs in as mark instead of using SignedIn, so P-mark-90ab is on the account.
            app.LogIn("mark", "Temp1234");

            app.Run("start MedicalInfoActivity PatientIdEncrypted=P-mark-90ab SetupWizard=true UpdateMedicalProfileFromEvisitPatientWizard=true");
            // Under both wizard flags, submit opens a physician form with etLastName instead of
            // returning Ok as it does for jane.
            Assert.Contains("etLastName: TextInputEditText hint", app.Run("menu actionRightSubmit"));

            // Saving the form ends the history with Ok and the chosen physician as JSON; the first
            // name, left blank, is sent as an empty string.
            Assert.Contains("! MedicalInfoActivity returned Ok: SelectedPcp={\"FirstName\":\"\",\"LastName\":\"Carter\"", app.Run("type etLastName Carter", "type etFax 3125550198", "tap btnSave"));
        }

        [Fact]
        public void LeavingWithChangesAsksOkSavesCancelDrops()
        {
            using var app = AppDevice.SignedIn();

            // rbYes#2 answers Yes to the third question, tobacco, which is an unsaved change.
            app.Run(Jane, "check rbYes#2");
            Assert.Contains("dialog: \"You have unsaved changes. Save them?\"\n  [Cancel] [OK]", app.Run("back").Replace("\r", ""));
            // Cancel leaves without saving, so tobacco still reads No on reopening.
            Assert.StartsWith("HomeActivity:", app.Run("tap Cancel"));
            Assert.Equal("Do you use tobacco?: No", Questions(app.Run(Jane))[2]);

            // The home menu item brings the same prompt as back.
            app.Run("check rbYes#2", "menu home");
            // OK saves, then leaves, so the Yes is kept.
            Assert.StartsWith("HomeActivity:", app.Run("tap OK"));
            Assert.Equal("Do you use tobacco?: Yes", Questions(app.Run(Jane))[2]);
        }

        [Fact]
        public void LeavingWithoutChangesDoesNotAsk()
        {
            using var app = AppDevice.SignedIn();

            Assert.StartsWith("HomeActivity:", app.Run(Jane, "menu home"));
            // Opening an allergy row and backing out of it is not a change, so the second back
            // leaves the history without a prompt.
            Assert.StartsWith("HomeActivity:", app.Run(Jane, "tap Peanuts", "back", "back"));
        }

        [Fact]
        public void PickListsAreTheCatalogueLessThePatientsOwnSortedByName()
        {
            using var app = AppDevice.SignedIn();
            app.Run(Jane);

            // The condition pick list is the catalogue minus jane's own conditions, sorted by
            // name, with Other kept last.
            Assert.Equal(new[] { "Asthma", "Diabetes", "Eczema", "Migraine", "Other" }, DialogRows(app.Run("tap btnAddMedicalCondition")));
            app.Run("back", "hold \"High cholesterol\"", "tap Yes");
            // Once High cholesterol is removed, it is offered again in its sorted place.
            Assert.Equal(new[] { "Asthma", "Diabetes", "Eczema", "High cholesterol", "Migraine", "Other" }, DialogRows(app.Run("tap btnAddMedicalCondition")));

            app.Run("back", "tap btnAddMedicationAllergy", "tap \"Other allergy\"", "tap Shellfish", "tap btnSave");
            app.Run("hold Shellfish", "tap Yes", "tap btnAddMedicationAllergy", "tap \"Other allergy\"");
            // The Other allergy choices are radio buttons rather than dialog rows, so they are
            // read by their four-space indent from a fresh screen dump.
            string[] allergies = AppDevice.Lines(app.Run("screen")).Where(l => l.StartsWith("    RadioButton ", StringComparison.Ordinal)).Select(Quoted).ToArray();
            // Shellfish is offered again after its removal, in sorted order with Other last, while
            // Peanuts, which jane still has, stays out.
            Assert.Equal(new[] { "Bee stings", "Eggs", "Latex", "Milk", "Pollen", "Shellfish", "Other" }, allergies);
        }

        [Fact]
        public void AChildGetsTheChildQuestionsInTheChildWording()
        {
            using var app = AppDevice.SignedIn();

            // The same patient gets the child question only when opened with IsChild=true.
            // Unanswered entries end at their colon.
            Assert.Equal(new[] { "Is your child reaching the developmental milestones for their age?:" }, Questions(app.Run(TimAsChild)));
            Assert.Equal(new[] { "Do you drink alcohol?:", "Do you use recreational drugs?:", "Do you use tobacco?:" },
                Questions(app.Run("start MedicalInfoActivity PatientIdEncrypted=P-tim-5e6f")));
        }
    }
}
