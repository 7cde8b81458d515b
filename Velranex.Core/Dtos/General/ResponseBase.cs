/*
 * Abstract base holding entry id, owner id and creation time for response types; only subclasses
 * can construct it.
 */
using System;

namespace Velranex.Core.Dtos.General
{
    public abstract class ResponseBase
    {
        public int EntryId { get; set; }

        public int OwnerId { get; set; }

        public DateTimeOffset CreatedAt { get; set; }

        protected ResponseBase()
        { }
    }
}
