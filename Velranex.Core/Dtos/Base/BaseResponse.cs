/*
 * Abstract root for tagged entry responses, holding entry id, owner id and creation time.
 */
using System;

namespace Velranex.Core.Dtos.Base
{
    public abstract class BaseResponse
    {
        public int EntryId { get; set; }

        public int OwnerId { get; set; }

        public DateTimeOffset CreatedAt { get; set; }
    }
}
