/*
 * Wraps an Eeszt operation result and its status messages around a typed Data payload; the list
 * and payload stay null until assigned.
 */
using System.Collections.Generic;

using Velranex.Core.Shared.Eeszt;

namespace Velranex.Core.Dtos.Eeszt
{
    public class GetEesztResultDto<T>
    {
        public EesztOperationResult Result { get; set; }
        public List<GetEesztStatusMessageDto> StatusMessages { get; set; }
        public T Data { get; set; }
    }
}
