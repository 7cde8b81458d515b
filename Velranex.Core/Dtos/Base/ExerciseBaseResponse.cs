/*
 * Adds a float MetValue and a localized intensity to the named response shape.
 */
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base
{
    public class ExerciseBaseResponse : NamedResponseBase
    {
        public float MetValue { get; set; }

        public LocalizedString Intensity { get; set; }
    }
}
