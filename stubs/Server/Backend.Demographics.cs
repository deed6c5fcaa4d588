// Stands in for the product's backend, which can't be had: the custom demographic questions asked
// of a patient and the patient's answers. It checks each answer against its question's choices
// and stores what the app saves.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Stubs.Server
{
    internal partial class Backend
    {
        private const string MultipleChoice = "MultiSelect";

        public IResult CustomDemographics(HttpRequest request)
        {
            lock (_lock)
            {
                var refusal = PatientOf(request, request.Query["patientIdEncrypted"], _data.DemographicAnswers, out var answers);
                if (refusal != null)
                    return refusal;

                return Replies.Json(new
                {
                    Questions = _data.DemographicQuestions,
                    Answers = _data.DemographicQuestions.Where(q => answers.Answers.ContainsKey(q.Name))
                        .Select(q => new { q.Name, ValueAsList = answers.Answers[q.Name] }).ToList()
                });
            }
        }

        /// <summary>
        /// Each answer sent replaces the patient's answer to its question; questions not sent keep
        /// theirs. Nothing is stored when one answer is refused.
        /// </summary>
        public async Task<IResult> UpdateCustomDemographics(HttpRequest request)
        {
            var body = await ReadBody(request);
            var update = ReadObject<DemographicsUpdate>(body);
            if (update == null)
                return Invalid("request_invalid", "The request could not be read.");

            lock (_lock)
            {
                var refusal = PatientOf(request, update.PatientIdEncrypted, _data.DemographicAnswers, out var stored);
                if (refusal != null)
                    return refusal;

                var answers = new Dictionary<string, List<string>>(stored.Answers);
                var sent = new HashSet<string>();
                foreach (var answer in update.Answers ?? new List<SentDemographicAnswer>())
                {
                    var question = _data.DemographicQuestions.FirstOrDefault(q => q.Name == answer?.Name);
                    if (question == null)
                        return Replies.Error(StatusCodes.Status400BadRequest, "demographics_question_unknown", "No demographic question is called " + answer?.Name + ".");
                    if (!sent.Add(question.Name))
                        return Replies.Error(StatusCodes.Status400BadRequest, "demographics_answer_repeated", "The question " + question.DisplayName + " is answered twice.");
                    var values = answer.ValueAsList ?? new List<string>();
                    var unknown = values.FirstOrDefault(v => !question.Values.Contains(v));
                    if (unknown != null)
                        return Replies.Error(StatusCodes.Status400BadRequest, "demographics_value_unknown", unknown + " is not a choice of " + question.DisplayName + ".");
                    if (values.Count == 0 || values.Distinct().Count() != values.Count
                        || (question.Type != MultipleChoice && values.Count != 1))
                        return Replies.Error(StatusCodes.Status400BadRequest, "demographics_answer_invalid",
                            question.Type == MultipleChoice ? "Pick one or more choices of " + question.DisplayName + ", each once." : "Pick one choice of " + question.DisplayName + ".");
                    answers[question.Name] = values.ToList();
                }

                stored.Answers = answers;
                return Replies.Json(new { UserMessages = new[] { Replies.Message("gen_success", false, "Your answers were saved.") } });
            }
        }

        /// <summary>
        /// What the app sends to save the answers.
        /// </summary>
        private class DemographicsUpdate
        {
            public string PatientIdEncrypted { get; set; }
            public List<SentDemographicAnswer> Answers { get; set; }
        }

        private class SentDemographicAnswer
        {
            public string Name { get; set; }
            public List<string> ValueAsList { get; set; }
        }
    }
}
