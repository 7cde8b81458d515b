/*
 * An exercise entry tagged Exercise; ExerciseId is kept apart from the inherited EntryId and sits
 * beside name, intensity and MetValue.
 */
using Velranex.Core.Dtos.Attributes;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Dtos.Base
{
    [BaseName("Exercise")]
    public class ExerciseResponse : BaseResponse
    {
        public int ExerciseId { get; set; }

        public LocalizedString Name { get; set; }

        public LocalizedString Intensity { get; set; }

        public float MetValue { get; set; }
    }
}
