using AutoMapper;
using Velranex.Tag.Dtos.Request;
using Velranex.Tag.Dtos.Response;

namespace Velranex.Tag.Implementations.Helpers
{
    /// <summary>
    /// Maps the tag response onto the model and the model onto the request.
    /// </summary>
    public class TagMapperDefinitions : Profile
    {
        public TagMapperDefinitions()
        {
            CreateMap<TagResponse, Models.Tag>();
            CreateMap<Models.Tag, TagRequest>();
        }
    }
}
