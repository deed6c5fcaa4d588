// Stands in for the product's backend, which can't be had: the shape of data.json, the seed the
// server replacement reads at every start and then changes in memory only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Stubs.Server
{
    internal partial class SeedData
    {
        public string SupportPhoneNumber { get; set; }
        public string SupportEmail { get; set; }
        public string NewestAppVersion { get; set; }
        public string MinimumAppVersion { get; set; }
        public string GoogleAnalyticsId { get; set; }
        public List<SeedUser> Users { get; set; } = new List<SeedUser>();
        public List<SeedProvider> IdentityProviders { get; set; } = new List<SeedProvider>();
        public List<SeedVisit> Visits { get; set; } = new List<SeedVisit>();
        public List<SeedToken> PasswordResetTokens { get; set; } = new List<SeedToken>();
        public List<SeedToken> RegistrationInvites { get; set; } = new List<SeedToken>();
        public List<SeedToken> ParticipantTokens { get; set; } = new List<SeedToken>();
        public List<SeedToken> ScheduledVisitTokens { get; set; } = new List<SeedToken>();
        public List<SeedToken> EpicLaunchTokens { get; set; } = new List<SeedToken>();
        public List<SeedToken> AuthorizationCodes { get; set; } = new List<SeedToken>();

        public static SeedData Load(string path)
        {
            var options = new JsonSerializerOptions
            {
                ReadCommentHandling = JsonCommentHandling.Skip,
                AllowTrailingCommas = true
            };
            return JsonSerializer.Deserialize<SeedData>(File.ReadAllText(path), options);
        }
    }

    internal class SeedUser
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string UserIdEncrypted { get; set; }
        public bool PasswordChangeRequired { get; set; }
        public string BenefitsStartDate { get; set; }
        public List<string> SecurityQuestions { get; set; } = new List<string>();
        public List<SeedPatient> Patients { get; set; } = new List<SeedPatient>();
        /// <summary>
        /// The user's settings, sent as they are as the login reply's Settings object (e.g.
        /// PrimaryPhysicianEntryType).
        /// </summary>
        public Dictionary<string, JsonElement> Settings { get; set; } = new Dictionary<string, JsonElement>();
    }

    /// <summary>
    /// What the server keeps for one patient.
    /// </summary>
    internal class SeedPatientRecord
    {
        public string PatientIdEncrypted { get; set; }
    }

    internal partial class SeedPatient
    {
        public string PatientIdEncrypted { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    internal class SeedProvider
    {
        public string Type { get; set; }
        public string Name { get; set; }
        public string ButtonName { get; set; }
        public string ClientId { get; set; }
        public string RedirectUri { get; set; }
        public string UserName { get; set; }
    }

    internal partial class SeedVisit
    {
        public string PatientVisitIdEncrypted { get; set; }
        public string UserName { get; set; }
        public string VideoSessionId { get; set; }
    }

    /// <summary>
    /// One token a link or a sign-in carries; each list uses the fields its kind needs.
    /// </summary>
    internal class SeedToken
    {
        public string Token { get; set; }
        public string UserName { get; set; }
        public string PatientVisitIdEncrypted { get; set; }
        public bool HasRequestingPersonId { get; set; }
        public bool IsPrimary { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string PatientIdEncrypted { get; set; }
        public string FhirBaseUrl { get; set; }
        public string Provider { get; set; }
        public string RedirectUri { get; set; }
    }
}
