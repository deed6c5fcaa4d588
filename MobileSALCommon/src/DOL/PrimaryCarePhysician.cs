namespace Mobile.DOL.Common
{
    /// <summary>
    /// A primary care physician, as the directory search returns one or the user types one in.
    /// IsUploadedFromFile marks one that came from an imported record rather than the user.
    /// </summary>
    public class PrimaryCarePhysician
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
        public bool IsUploadedFromFile { get; set; }
    }
}
