using System.Collections.Generic;

namespace Mobile.DOL.Common
{
    /// <summary>
    /// A patient's answer to the demographic question of the same Name: the choices picked.
    /// </summary>
    public class DemographicAnswer
    {
        public string Name { get; set; }
        public List<string> ValueAsList { get; set; } = new List<string>();
    }
}
