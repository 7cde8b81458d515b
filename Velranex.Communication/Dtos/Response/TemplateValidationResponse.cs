using System.Collections.Generic;
using Velranex.Communication.Shared;

namespace Velranex.Communication.Dtos.Response
{
    /// <summary>
    /// The check of one template text in one language.
    /// </summary>
    public class TemplateValidationResponse
    {
        public TemplateValidationResult Result { get; set; }
        public List<TemplateValidationMessage> Messages { get; set; }
    }
}
