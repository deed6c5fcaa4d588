// Stands in for the product's backend, which can't be had: the physician directory the primary
// care physician search looks through (data.json's Physicians).
using System.Collections.Generic;

namespace Stubs.Server
{
    internal partial class SeedData
    {
        public List<SeedPhysician> Physicians { get; set; } = new List<SeedPhysician>();
    }

    /// <summary>
    /// One physician of the directory, with the fields the app's PrimaryCarePhysician has.
    /// </summary>
    internal class SeedPhysician
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PracticeName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string PhoneNumber { get; set; }
        public string FaxNumber { get; set; }
    }
}
