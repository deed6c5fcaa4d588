using System.Collections.Generic;

namespace Mobile.DOL.Common
{
    /// <summary>
    /// One custom demographic question the service asks about a patient: Name identifies it (an
    /// answer carries the same Name), DisplayName is its text, Values are the choices. Type
    /// "MultiSelect" takes any number of the choices; any other type ("OptionList") takes one.
    /// </summary>
    public class DemographicQuestion
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Type { get; set; }
        public List<string> Values { get; set; } = new List<string>();
    }
}
