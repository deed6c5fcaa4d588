namespace Mobile.DOL.Common
{
    /// <summary>
    /// A person the patient brings into a visit: the name the video shows, the e-mail address the
    /// invitation goes to, and the id the person's video connection carries.
    /// </summary>
    public class VisitParticipant
    {
        public string ParticipantName { get; set; }
        public string ParticipantEmail { get; set; }
        public string VideoId { get; set; }
    }
}
