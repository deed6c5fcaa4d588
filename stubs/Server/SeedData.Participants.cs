// Stands in for the product's backend, which can't be had: the people invited to a visit, kept on
// the visit (none are seeded; invitations add them in memory).
using System.Collections.Generic;

namespace Stubs.Server
{
    internal partial class SeedVisit
    {
        public List<SeedParticipant> Participants { get; set; } = new List<SeedParticipant>();
    }

    /// <summary>
    /// One invited person: the name and e-mail the patient gave, the id the person's video
    /// connection carries, and the token of the person's invitation link.
    /// </summary>
    internal class SeedParticipant
    {
        public string ParticipantName { get; set; }
        public string ParticipantEmail { get; set; }
        public string VideoId { get; set; }
        public string Token { get; set; }
    }
}
