// Stands in for the product's backend, which can't be had: the seed of the custom demographic
// questions (data.json's DemographicQuestions, asked of every patient) and each patient's answers
// (DemographicAnswers).
using System.Collections.Generic;

namespace Stubs.Server
{
    internal partial class SeedData
    {
        public List<SeedDemographicQuestion> DemographicQuestions { get; set; } = new List<SeedDemographicQuestion>();
        public List<SeedDemographicAnswers> DemographicAnswers { get; set; } = new List<SeedDemographicAnswers>();
    }

    /// <summary>
    /// A question and its choices: Type "OptionList" takes one of Values, "MultiSelect" one or
    /// more.
    /// </summary>
    internal class SeedDemographicQuestion
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Type { get; set; }
        public List<string> Values { get; set; } = new List<string>();
    }

    /// <summary>
    /// One patient's answers, by question Name; a question not in Answers is not answered.
    /// </summary>
    internal class SeedDemographicAnswers : SeedPatientRecord
    {
        public Dictionary<string, List<string>> Answers { get; set; } = new Dictionary<string, List<string>>();
    }
}
