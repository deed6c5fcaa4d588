// Stands in for the product's backend, which can't be had: the patient's shared medical history
// (medications, allergies, conditions, social-history answers) with the lists the app picks from;
// it checks and stores what the app saves, giving new entries their ids.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Stubs.Server
{
    internal partial class Backend
    {
        /// <summary>
        /// The social-history questions, in the order they are asked; the first three are for
        /// adults, the last for children (the app shows the set that applies).
        /// </summary>
        private static readonly string[] SocialHistoryKeys = { "AlcoholUse", "DrugUse", "TobaccoUse", "IsChildReachingMilestones" };
        private static readonly string[] SocialHistoryAnswers = { "Yes", "No", "Unanswered" };
        private const string Unanswered = "Unanswered";

        /// <summary>
        /// Allergies a patient typed get ids from here up, clear of the catalogue's.
        /// </summary>
        private const long CustomAllergyIdBase = 1000;

        public IResult PatientDetails(HttpRequest request)
        {
            lock (_lock)
            {
                var refusal = PatientOf(request, request.Query["patientIdEncrypted"], _data.MedicalHistories, out var history);
                if (refusal != null)
                    return refusal;

                return Replies.Json(new
                {
                    PatientMedications = history.Medications.ToList(),
                    PatientAllergies = history.Allergies.ToList(),
                    PatientMedicalConditions = history.MedicalConditions.ToList(),
                    SocialHistory = SocialHistoryKeys.Select(k => new
                    {
                        KVP = new { Key = k, Value = history.SocialHistory.TryGetValue(k, out var answer) ? answer : Unanswered },
                        HasChanged = false
                    }).ToList(),
                    Allergies = _data.AllergyCatalogue,
                    MedicalConditions = _data.MedicalConditionCatalogue,
                    _data.MedicationFrequencies,
                    Medications = _data.MedicationCatalogue,
                    history.LastProfileUpdate
                });
            }
        }

        /// <summary>
        /// The lists sent replace the patient's; answers are stored by question, so a set of
        /// questions leaves the others' answers as they were.
        /// </summary>
        public async Task<IResult> UpdatePatientDetails(HttpRequest request)
        {
            var body = await ReadBody(request);
            var update = ReadObject<MedicalHistoryUpdate>(body);
            if (update == null)
                return Invalid("request_invalid", "The request could not be read.");

            lock (_lock)
            {
                var refusal = PatientOf(request, update.PatientIdEncrypted, _data.MedicalHistories, out var history);
                if (refusal != null)
                    return refusal;

                var medications = update.Medications ?? new List<SeedMedication>();
                var allergies = update.Allergies ?? new List<SeedAllergy>();
                var conditions = update.MedicalConditions ?? new List<SeedMedicalCondition>();
                if (update.HasMedications != medications.Count > 0 || update.HasAllergies != allergies.Count > 0
                    || update.HasMedicalConditions != conditions.Count > 0)
                    return Invalid("medical_history_flags_mismatch", "The list flags do not match the lists sent.");

                var newMedications = new List<SeedMedication>();
                long nextMedicationId = _data.MedicalHistories.SelectMany(h => h.Medications).Select(m => m.PatientMedicationId).DefaultIfEmpty(0).Max() + 1;
                foreach (var m in medications)
                {
                    if (string.IsNullOrWhiteSpace(m.Description))
                        return Invalid("medication_description_required", "Each medication needs a name.");
                    if (m.MedicationId != 0 && !_data.MedicationCatalogue.Any(c => c.MedicationId == m.MedicationId))
                        return Invalid("medication_unknown", "No medication has the id " + m.MedicationId + ".");
                    if (m.MedicationFrequencyDirectionsId != 0 && !_data.MedicationFrequencies.Any(f => f.MedicationFrequencyDirectionsId == m.MedicationFrequencyDirectionsId))
                        return Invalid("medication_frequency_unknown", "No frequency has the id " + m.MedicationFrequencyDirectionsId + ".");
                    bool known = m.PatientMedicationId > 0 && history.Medications.Any(x => x.PatientMedicationId == m.PatientMedicationId);
                    newMedications.Add(new SeedMedication
                    {
                        PatientMedicationId = known ? m.PatientMedicationId : nextMedicationId++,
                        MedicationId = m.MedicationId,
                        Description = m.Description.Trim(),
                        Dosage = m.Dosage,
                        MedicationFrequencyDirectionsId = m.MedicationFrequencyDirectionsId
                    });
                }

                var newAllergies = new List<SeedAllergy>();
                long nextAllergyId = new[] { CustomAllergyIdBase - 1 }
                    .Concat(_data.AllergyCatalogue.Select(a => a.AllergyId))
                    .Concat(_data.MedicalHistories.SelectMany(h => h.Allergies).Select(a => a.AllergyId)).Max() + 1;
                foreach (var a in allergies)
                {
                    if (a.MedicationId > 0)
                    {
                        var drug = _data.MedicationCatalogue.FirstOrDefault(c => c.MedicationId == a.MedicationId);
                        if (drug == null)
                            return Invalid("medication_unknown", "No medication has the id " + a.MedicationId + ".");
                        newAllergies.Add(new SeedAllergy { AllergyId = 0, MedicationId = drug.MedicationId, Description = drug.Description, Reaction = a.Reaction });
                        continue;
                    }
                    var listed = _data.AllergyCatalogue.FirstOrDefault(c => c.AllergyId == a.AllergyId);
                    if (listed != null)
                    {
                        newAllergies.Add(new SeedAllergy { AllergyId = listed.AllergyId, Description = listed.Description, Reaction = a.Reaction });
                        continue;
                    }
                    if (string.IsNullOrWhiteSpace(a.Description))
                        return Invalid("allergy_description_required", "Each allergy needs a name.");
                    bool known = a.AllergyId > 0 && history.Allergies.Any(x => x.AllergyId == a.AllergyId);
                    newAllergies.Add(new SeedAllergy { AllergyId = known ? a.AllergyId : nextAllergyId++, Description = a.Description.Trim(), Reaction = a.Reaction });
                }

                var newConditions = new List<SeedMedicalCondition>();
                long nextConditionId = _data.MedicalHistories.SelectMany(h => h.MedicalConditions).Select(c => c.PatientMedicalConditionId).DefaultIfEmpty(0).Max() + 1;
                foreach (var c in conditions)
                {
                    string description;
                    if (c.MedicalConditionId > 0)
                    {
                        var listed = _data.MedicalConditionCatalogue.FirstOrDefault(x => x.MedicalConditionId == c.MedicalConditionId);
                        if (listed == null)
                            return Invalid("medical_condition_unknown", "No condition has the id " + c.MedicalConditionId + ".");
                        description = listed.Description;
                    }
                    else if (c.MedicalConditionId < 0 && !string.IsNullOrWhiteSpace(c.Description))
                        description = c.Description.Trim();
                    else
                        return Invalid("medical_condition_description_required", "Each condition of your own needs a name.");
                    bool known = c.PatientMedicalConditionId > 0 && history.MedicalConditions.Any(x => x.PatientMedicalConditionId == c.PatientMedicalConditionId);
                    newConditions.Add(new SeedMedicalCondition
                    {
                        MedicalConditionId = c.MedicalConditionId > 0 ? c.MedicalConditionId : -1,
                        PatientMedicalConditionId = known ? c.PatientMedicalConditionId : nextConditionId++,
                        Description = description
                    });
                }

                var answers = new Dictionary<string, string>(history.SocialHistory);
                foreach (var q in update.SocialHistory ?? new List<SocialHistoryAnswer>())
                {
                    if (q.KVP == null || !SocialHistoryKeys.Contains(q.KVP.Key))
                        return Invalid("social_history_question_unknown", "No social-history question is called " + q.KVP?.Key + ".");
                    if (!SocialHistoryAnswers.Contains(q.KVP.Value))
                        return Invalid("social_history_answer_invalid", "Answer " + q.KVP.Key + " with Yes or No.");
                    answers[q.KVP.Key] = q.KVP.Value;
                }

                history.Medications = newMedications;
                history.Allergies = newAllergies;
                history.MedicalConditions = newConditions;
                history.SocialHistory = answers;
                return Replies.Json(new { UserMessages = new[] { Replies.Message("gen_success", false, "Your medical history was saved.") } });
            }
        }

        public async Task<IResult> LastProfileUpdate(HttpRequest request)
        {
            var body = await ReadBody(request);
            lock (_lock)
            {
                var refusal = PatientOf(request, Text(body, "PatientIdEncrypted"), _data.MedicalHistories, out var history);
                if (refusal != null)
                    return refusal;

                history.LastProfileUpdate = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture);
                return Replies.Json(new { history.LastProfileUpdate });
            }
        }

        /// <summary>
        /// The record of a patient of the signed-in user (an empty one the first time), or the
        /// refusal to send.
        /// </summary>
        private IResult PatientOf<T>(HttpRequest request, string patientIdEncrypted, List<T> records, out T record) where T : SeedPatientRecord, new()
        {
            record = null;
            var refusal = UsersPatient(request, patientIdEncrypted, out _);
            if (refusal != null)
                return refusal;

            record = records.FirstOrDefault(r => r.PatientIdEncrypted == patientIdEncrypted);
            if (record == null)
            {
                record = new T { PatientIdEncrypted = patientIdEncrypted };
                records.Add(record);
            }
            return null;
        }

        /// <summary>
        /// The signed-in user's patient of that id, or the refusal to answer.
        /// </summary>
        private IResult UsersPatient(HttpRequest request, string patientIdEncrypted, out SeedPatient patient)
        {
            var user = Authenticate(request);
            patient = user?.Patients.FirstOrDefault(p => !string.IsNullOrEmpty(patientIdEncrypted) && p.PatientIdEncrypted == patientIdEncrypted);
            if (user == null)
                return Replies.Error(StatusCodes.Status401Unauthorized, "auth_failed", "The user name or password is incorrect.");
            if (patient == null)
                return Replies.Error(StatusCodes.Status404NotFound, "patient_not_found", "No such patient on this account.");
            return null;
        }

        private static IResult Invalid(string code, string text)
        {
            return Replies.Error(StatusCodes.Status400BadRequest, code, text);
        }

        /// <summary>
        /// What the app sends to save the history.
        /// </summary>
        private class MedicalHistoryUpdate
        {
            public string PatientIdEncrypted { get; set; }
            public bool HasMedications { get; set; }
            public bool HasAllergies { get; set; }
            public bool HasMedicalConditions { get; set; }
            public List<SeedMedication> Medications { get; set; }
            public List<SeedAllergy> Allergies { get; set; }
            public List<SeedMedicalCondition> MedicalConditions { get; set; }
            public List<SocialHistoryAnswer> SocialHistory { get; set; }
        }

        private class SocialHistoryAnswer
        {
            public QuestionAnswer KVP { get; set; }
        }

        private class QuestionAnswer
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }
    }
}
