/*
 * Holds an Eeszt operation result and its status messages, like GetEesztResultDto without a
 * payload.
 */
using System.Collections.Generic;

using Velranex.Core.Shared.Eeszt;

namespace Velranex.Core.Dtos.Eeszt
{
    public class GetEesztStatusDto
    {
        public EesztOperationResult Result { get; set; }
        public List<GetEesztStatusMessageDto> StatusMessages { get; set; }
    }
}
