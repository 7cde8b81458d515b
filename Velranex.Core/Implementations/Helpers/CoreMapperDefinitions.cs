using AutoMapper;

namespace Velranex.Core.Implementations.Helpers
{
    /// <summary>
    /// Maps the Core's response DTOs onto its models: each XResponse onto the model X. The two
    /// names that stand in two places (Medicine, Procedure) map catalogue DTOs (Dtos.Base) onto the
    /// catalogue models (Models.Bases) and the profile DTOs onto the profile elements.
    /// </summary>
    public class CoreMapperDefinitions : Profile
    {
        private const string RESPONSE_SUFFIX = "Response";

        public CoreMapperDefinitions()
        {
            CreateMap<DateTimeOffset, DateTime>().ConvertUsing(x => x.LocalDateTime);

            var types = typeof(CoreMapperDefinitions).Assembly.GetTypes().Where(x => x.IsClass && !x.IsAbstract && !x.IsGenericTypeDefinition && !x.IsNested).ToList();
            var models = types.Where(x => x.Namespace?.StartsWith("Velranex.Core.Models") == true).ToLookup(x => x.Name);

            foreach (var dto in types.Where(x => x.Namespace?.StartsWith("Velranex.Core.Dtos") == true && x.Name.EndsWith(RESPONSE_SUFFIX)))
            {
                var candidates = models[dto.Name[..^RESPONSE_SUFFIX.Length]].ToList();
                var isCatalogue = dto.Namespace!.StartsWith("Velranex.Core.Dtos.Base");
                var model = candidates.Count == 1
                    ? candidates[0]
                    : candidates.FirstOrDefault(x => x.Namespace!.StartsWith("Velranex.Core.Models.Bases") == isCatalogue);

                if (model != null)
                    CreateMap(dto, model);
            }

            // The two names that differ from the rule, and the models the relationship services send.
            CreateMap<Dtos.Logging.EventLogEntryResponse, Models.Logging.BackendEventLogEntry>();
            CreateMap<Models.UserRelationship.UserRelationship, Dtos.UserRelationship.UserRelationshipRequest>();
            CreateMap<Models.UserRelationship.UserRelationshipType, Dtos.UserRelationship.UserRelationshipTypeRequest>();
        }
    }
}
