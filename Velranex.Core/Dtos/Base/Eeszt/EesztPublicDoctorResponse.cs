/*
 * A doctor entry with stamp number, title, name, EgTitle and EgName; every field is a plain
 * string, none localized.
 */
using Velranex.Core.Dtos.Attributes;

namespace Velranex.Core.Dtos.Base.Eeszt
{
    [BaseName("EesztPublicDoctor")]
    public class EesztPublicDoctorResponse : BaseResponse
    {
        public string StampNumber { get; set; }

        public string Title { get; set; }

        public string Name { get; set; }

        public string EgTitle { get; set; }

        public string EgName { get; set; }
    }
}
