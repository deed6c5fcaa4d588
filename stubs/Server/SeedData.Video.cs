// Stands in for the product's backend, which can't be had: the video provider account the visits'
// sessions belong to (data.json's VideoApiKey; each visit names its session, VideoSessionId).
namespace Stubs.Server
{
    internal partial class SeedData
    {
        public string VideoApiKey { get; set; }
    }
}
