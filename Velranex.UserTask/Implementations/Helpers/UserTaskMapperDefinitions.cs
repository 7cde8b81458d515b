using AutoMapper;
using Velranex.UserTask.Dtos.Request;
using Velranex.UserTask.Dtos.Response;

namespace Velranex.UserTask.Implementations.Helpers
{
    /// <summary>
    /// Maps the task response onto the model (the users' base data through the Core maps) and the
    /// model onto the request.
    /// </summary>
    public class UserTaskMapperDefinitions : Profile
    {
        public UserTaskMapperDefinitions()
        {
            CreateMap<UserTaskResponse, Models.UserTask>();
            CreateMap<Models.UserTask, UserTaskRequest>();
        }
    }
}
