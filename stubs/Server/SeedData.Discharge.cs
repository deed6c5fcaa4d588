// Stands in for the product's backend, which can't be had: a visit's discharge summary
// (data.json's DischargeSummary on a visit; null until the provider writes it).
namespace Stubs.Server
{
    internal partial class SeedVisit
    {
        public string DischargeSummary { get; set; }
    }
}
