/*
 * Drives the visit-request wizard through the device host with jane signed in, reading each
 * returned screen dump as trimmed lines and asserting on titles, button states, rows and dialogs.
 * Each device test builds a fresh AppDevice, logs in and sends a start command whose PatientVisit
 * extra is JaneVisit, sometimes edited by string replacement to change one field. Steps run
 * Patient, Medical, Pharmacy, Payment, Review, so the number of Continue taps picks the step
 * reached. The last theory checks EVisitStepManager's statuses directly, without a device.
 */
using System;
using System.Linq;
using Mobile.Android.Manager;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>
    /// The visit-request wizard's jobs on the device against the server replacement (start, moving
    /// between steps, the payment step's insurances and cards, cancelling, the waiting room), then
    /// the step manager's statuses they rest on.
    /// </summary>
    [Collection("ServiceConfiguration")]
    public class EVisitTests
    {
        /// <summary>Jane's seeded visit V-2001 as the start command hands it in (Newtonsoft reads single quotes).</summary>
        private const string JaneVisit = "{'PatientVisit':{'PatientVisitIdEncrypted':'V-2001'},'IsScheduledVisit':false,"
            + "'CancelDialogDescription':'Your visit request will be cancelled.','PatientRetailInsurances':["
            + "{'PatientInsuranceIdEncrypted':'I-jane-01','PayerName':'Blue Shield PPO','MemberId':'BSP123456'},"
            + "{'PatientInsuranceIdEncrypted':'I-jane-02','PayerName':'Acme Dental','MemberId':null}],'PaymentOptions':["
            + "{'PaymentOptionTypeId':3,'CardNumberDisplayName':'Visa ****1111','FullName':'Jane Doe','ExpirationDateMonth':3,'ExpirationDateYear':2029},"
            + "{'PaymentOptionTypeId':4,'CardNumberDisplayName':'MasterCard ****4444','FullName':'Jane Doe','ExpirationDateMonth':11,'ExpirationDateYear':2030}]}";

        /// <summary>
        /// Each tap moves one step forward unless the step's own checks stop it.
        /// </summary>
        private const string Continue = "tap stepContinueButton";

        /// <summary>
        /// The JSON is wrapped in escaped double quotes so the whole visit travels as one extra
        /// value.
        /// </summary>
        private static string Start(string visit = JaneVisit)
        {
            return "start EVisitActivity PatientVisit=\"" + visit + "\"";
        }

        private static string[] Lines(string screen)
        {
            // Unlike AppDevice.Lines, both ends are trimmed, so the assertions compare views
            // without their indentation.
            return screen.Split('\n').Select(l => l.Trim()).ToArray();
        }

        /// <summary>The screen line the given number of lines above the line given (a row's other views).</summary>
        private static string Above(string[] lines, string line, int by = 1)
        {
            // A negative by looks below instead, as for the expiry line under the card holder's
            // name. If the line is missing, IndexOf gives -1, and for by of 1 or more the index is
            // out of range, which fails the test.
            return lines[Array.IndexOf(lines, line) - by];
        }

        [Fact]
        public void StartShowsTheFiveStepsWithTheFirstCurrent()
        {
            using (var app = new AppDevice())
            {
                app.LogIn();
                // At the start only the first step is enabled; each later step button shows
                // [disabled] until reached.
                var lines = Lines(app.Run(Start()));

                Assert.Equal("EVisitActivity: \"Request a Visit - Patient\"", lines[0]);
                Assert.Contains("stepPatientButton: Button \"Patient\"", lines);
                Assert.Contains("stepMedicalButton: Button \"Medical\" [disabled]", lines);
                Assert.Contains("stepPharmacyButton: Button \"Pharmacy\" [disabled]", lines);
                Assert.Contains("stepPaymentButton: Button \"Payment\" [disabled]", lines);
                Assert.Contains("stepReviewButton: Button \"Review\" [disabled]", lines);
                Assert.Contains("stepCaption: TextView \"Patient\"", lines);
            }
        }

        [Fact]
        public void ContinueMarksFinishedStepsAndTheHeaderOrBackGoesBack()
        {
            using (var app = new AppDevice())
            {
                app.LogIn();
                // Two Continue taps reach Pharmacy. Steps already passed show [selected], and the
                // current one shows no flag.
                var lines = Lines(app.Run(Start(), Continue, Continue));
                Assert.Equal("EVisitActivity: \"Request a Visit - Pharmacy\"", lines[0]);
                Assert.Contains("stepPatientButton: Button \"Patient\" [selected]", lines);
                Assert.Contains("stepMedicalButton: Button \"Medical\" [selected]", lines);
                Assert.Contains("stepPharmacyButton: Button \"Pharmacy\"", lines);

                // Tapping an earlier step jumps back and disables the steps after it again, so the
                // host refuses a tap on Medical with a "!" line.
                lines = Lines(app.Run("tap stepPatientButton"));
                Assert.Equal("EVisitActivity: \"Request a Visit - Patient\"", lines[0]);
                Assert.Contains("stepMedicalButton: Button \"Medical\" [disabled]", lines);
                Assert.Contains("! stepMedicalButton is disabled", Lines(app.Run("tap stepMedicalButton")));

                // This moves to Medical, so back returns one step to Patient instead of leaving
                // the activity.
                app.Run(Continue);
                Assert.Equal("EVisitActivity: \"Request a Visit - Patient\"", Lines(app.Run("back"))[0]);
            }
        }

        [Fact]
        public void PaymentStepListsInsurancesAndCardsWhereATapSelects()
        {
            using (var app = new AppDevice())
            {
                app.LogIn();
                // Three Continue taps reach Payment. The first insurance starts checked and the
                // Visa card unchecked, and a "Missing information" detail line must appear
                // somewhere in the list.
                var lines = Lines(app.Run(Start(), Continue, Continue, Continue));
                Assert.Equal("EVisitActivity: \"Request a Visit - Payment\"", lines[0]);
                Assert.Equal("insuranceSelected: RadioButton \"\" [checked]", Above(lines, "insuranceName: TextView \"Blue Shield PPO\""));
                Assert.Contains("insuranceDetail: TextView \"Missing information\"", lines);
                Assert.Equal("radSelected: RadioButton \"\" [unchecked]", Above(lines, "txtCreditCardNumber: TextView \"Visa ****1111\""));
                // A card row runs image, radio button, number, name, then expiry, so the card-type
                // image is two lines above the number. The expiry is formatted MM/yyyy from month
                // 3 and year 2029.
                Assert.Equal("image: ImageView cc_visa", Above(lines, "txtCreditCardNumber: TextView \"Visa ****1111\"", 2));
                Assert.Equal("txtCreditCardExp: TextView \"Expires 03/2029\"", Above(lines, "txtCreditCardName: TextView \"Jane Doe\"", -1));

                // Insurances and cards are separate radio groups: choosing Acme Dental unchecks
                // Blue Shield PPO, while the card tap checks Visa on its own.
                lines = Lines(app.Run("tap \"Acme Dental\"", "tap \"Visa ****1111\""));
                Assert.Equal("insuranceSelected: RadioButton \"\" [unchecked]", Above(lines, "insuranceName: TextView \"Blue Shield PPO\""));
                Assert.Equal("insuranceSelected: RadioButton \"\" [checked]", Above(lines, "insuranceName: TextView \"Acme Dental\""));
                Assert.Equal("radSelected: RadioButton \"\" [checked]", Above(lines, "txtCreditCardNumber: TextView \"Visa ****1111\""));
            }
        }

        [Fact]
        public void AnInsuranceAddedOnThePaymentStepIsListedBeforeTheAddRowAndCanBeChosen()
        {
            using (var app = new AppDevice())
            {
                app.LogIn();
                // Only the subscriber id is filled, so Done must flag the missing insurance name
                // instead of adding a row.
                app.Run(Start(), Continue, Continue, Continue, "tap \"+ Add insurance\"", "type etSubscriberId AET-991");
                Assert.Contains("etInsuranceName: EditText hint \"Insurance name\" [error: Enter the name of the insurance.]", app.Run("tap btnDone"));

                // Once named, the new insurance is added and can be chosen. Three lines above the
                // add row means it is one whole row (radio, name, detail) before it.
                var lines = Lines(app.Run("type etInsuranceName Aetna Choice", "tap btnDone", "tap \"Aetna Choice\""));
                Assert.Equal("insuranceSelected: RadioButton \"\" [checked]", Above(lines, "insuranceName: TextView \"Aetna Choice\""));
                Assert.Equal("insuranceName: TextView \"Aetna Choice\"", Above(lines, "insuranceName: TextView \"+ Add insurance\"", 3));
                // Leaving the form with back discards what was typed, so no Zed row appears.
                Assert.DoesNotContain("Zed", app.Run("tap \"+ Add insurance\"", "type etInsuranceName Zed", "type etSubscriberId Z1", "back"));
            }
        }

        [Fact]
        public void ContinueOnThePaymentStepNeedsAnInsuranceOrACardChosen()
        {
            using (var app = new AppDevice())
            {
                app.LogIn();
                // With Blue Shield's MemberId also null, the fourth Continue is refused on Payment
                // with a dialog. Closing it and picking the Visa card lets Continue reach Review.
                var screen = app.Run(Start(JaneVisit.Replace("'BSP123456'", "null")), Continue, Continue, Continue, Continue);
                Assert.StartsWith("EVisitActivity: \"Request a Visit - Payment\"", screen);
                Assert.Contains("Choose an insurance or a saved card to pay for the visit.", screen);

                Assert.StartsWith("EVisitActivity: \"Request a Visit - Review\"", app.Run("tap OK", "tap \"Visa ****1111\"", Continue));
            }
        }

        [Fact]
        public void CancelAsksWithTheVisitsTitleAndYesCloses()
        {
            using (var app = new AppDevice())
            {
                app.LogIn();
                // The dialog's text is the visit's CancelDialogDescription, and No keeps the
                // wizard open.
                var screen = app.Run(Start(), "menu cancel_visit_button");
                Assert.Contains("dialog: \"Cancel Visit Request\"", screen);
                Assert.Contains("Your visit request will be cancelled.", screen);
                Assert.StartsWith("EVisitActivity", app.Run("tap No"));

                // Back on the first step asks the same question. Yes finishes the activity with a
                // Canceled result, landing on home.
                screen = app.Run("back", "tap Yes");
                Assert.StartsWith("HomeActivity", screen);
                Assert.Contains("! EVisitActivity returned Canceled", screen);

                // A scheduled visit gets a differently titled dialog for the same back.
                Assert.Contains("dialog: \"Leave Scheduled Visit\"", app.Run(Start(JaneVisit.Replace("'IsScheduledVisit':false", "'IsScheduledVisit':true")), "back"));
            }
        }

        [Fact]
        public void ContinueOnTheLastStepOpensTheWaitingRoomWithTheServersMessage()
        {
            using (var app = new AppDevice())
            {
                app.LogIn();
                // Four taps pass Patient through Payment and the fifth, on Review, submits. The
                // waiting-room text comes from the server replacement.
                var lines = Lines(app.Run(Start(), Continue, Continue, Continue, Continue, Continue));

                Assert.Equal("WaitingRoomActivity: \"Waiting Room\"", lines[0]);
                Assert.Contains("waitingRoomMessage: TextView \"You are number 1 in line. A Dorvora provider will be with you shortly.\"", lines);
            }
        }

        [Fact]
        public void TheWaitingRoomRefusesAVisitNotTheUsersAndNamesTheHealthPlansProvider()
        {
            using (var app = new AppDevice())
            {
                app.LogIn();
                // The waiting room is started directly; each call appends the visit id and closes
                // the JSON.
                const string waitFor = "start WaitingRoomActivity PatientVisit=\"{'PatientVisit':{'PatientVisitIdEncrypted':'";
                // V-1003 is expected not to be jane's, so the server's not-found reply shows in a
                // dialog whose OK returns home.
                var screen = app.Run(waitFor + "V-1003'}}\"");
                Assert.Contains("dialog: \"Could Not Enter the Waiting Room\"", screen);
                Assert.Contains("This visit was not found.", screen);
                Assert.StartsWith("HomeActivity", app.Run("tap OK"));

                // ClientProvider=true changes only the wording about who will join.
                Assert.Contains("A provider of your health plan will be with you shortly.", app.Run(waitFor + "V-2001'}}\" ClientProvider=true"));
            }
        }

        [Theory]
        [InlineData(3, "Complete Complete InProgress NotStarted NotStarted")]
        public void TheCurrentStepIsInProgressEarlierOnesCompleteLaterOnesNotStarted(int current, string statuses)
        {
            // Moving to step 4 first and then back shows that statuses follow the current step
            // alone, not the furthest reached. With current 3, step 4 reverts to NotStarted,
            // giving "Complete Complete InProgress NotStarted NotStarted".
            var manager = new EVisitStepManager();
            manager.SetCurrentStep(4);
            manager.SetCurrentStep(current);

            Assert.Equal(statuses, string.Join(" ", manager.Steps.Select(s => s.Status)));
            Assert.Equal(current, manager.Steps.Single(s => s.IsCurrent).Number);
        }
    }
}
