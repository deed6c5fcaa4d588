// Stands in for the product's backend, which can't be had: the mail it sends (visit invitations)
// is kept in an outbox in memory instead of being delivered; GET /outbox?to=ADDRESS lists what
// went to an address (all mail without ?to), as a test mail server's inbox shows it.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;

namespace Stubs.Server
{
    internal partial class Backend
    {
        private readonly List<SentMail> _outbox = new List<SentMail>();

        private void SendMail(string to, string subject, string text)
        {
            lock (_outbox)
            {
                _outbox.Add(new SentMail { To = to, Subject = subject, Text = text, Sent = DateTime.UtcNow });
            }
        }

        public IResult Outbox(HttpRequest request)
        {
            string to = request.Query["to"];
            lock (_outbox)
            {
                return Replies.Json(_outbox
                    .Where(m => string.IsNullOrEmpty(to) || string.Equals(m.To, to, StringComparison.OrdinalIgnoreCase))
                    .ToList());
            }
        }
    }

    internal class SentMail
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public DateTime Sent { get; set; }
    }
}
