// Stands in for the product's backend, which can't be had: the primary care physician search over
// the physician directory of the seed.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;

namespace Stubs.Server
{
    internal partial class Backend
    {
        private const int PcpSearchMinimumLength = 2;
        private const int PcpSearchMaximumResults = 25;

        /// <summary>
        /// Physicians for whom every word of searchText starts a word of their first, last or
        /// practice name (ignoring case), by last then first name; an empty list when none match.
        /// </summary>
        public IResult PcpSearch(HttpRequest request)
        {
            string text = request.Query["searchText"];
            lock (_lock)
            {
                if (Authenticate(request) == null)
                    return Replies.Error(StatusCodes.Status401Unauthorized, "auth_failed", "The user name or password is incorrect.");
            }
            var terms = (text ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (string.Concat(terms).Length < PcpSearchMinimumLength)
                return Replies.Error(StatusCodes.Status400BadRequest, "pcp_search_too_short", "Enter at least " + PcpSearchMinimumLength + " letters to search.");

            var matches = _data.Physicians
                .Where(p => terms.All(t => NameWords(p).Any(w => w.StartsWith(t, StringComparison.OrdinalIgnoreCase))))
                .OrderBy(p => p.LastName, StringComparer.OrdinalIgnoreCase)
                .ThenBy(p => p.FirstName, StringComparer.OrdinalIgnoreCase)
                .Take(PcpSearchMaximumResults)
                .ToList();
            return Replies.Json(new { PcpList = matches });
        }

        private static IEnumerable<string> NameWords(SeedPhysician physician)
        {
            return new[] { physician.FirstName, physician.LastName, physician.PracticeName }
                .Where(n => n != null)
                .SelectMany(n => n.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
