/*
 * Holds an Eeszt user id with the ticket's issue time and expiry.
 */
using System;

namespace Velranex.Core.Dtos.Eeszt
{
    public class GetEesztTicketResponse
    {
        public string EesztUserId { get; set; }

        public DateTimeOffset IssuedAt { get; set; }

        public DateTimeOffset ValidUntil { get; set; }
    }
}
