/*
 * Pairs a validation result with its messages. Messages starts as an empty list, so callers can
 * add to it without a null check.
 */
using Velranex.Communication.Shared;
using System.Collections.Generic;

namespace Velranex.Communication.Models
{
    public class TemplateValidation
    {
        public TemplateValidationResult Result { get; set; }
        public List<TemplateValidationMessage> Messages { get; set; } = new List<TemplateValidationMessage>();
    }
}
