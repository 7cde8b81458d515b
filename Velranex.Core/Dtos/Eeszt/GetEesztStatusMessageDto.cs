/*
 * Holds one status message as a code and text pair.
 */
namespace Velranex.Core.Dtos.Eeszt
{
    public class GetEesztStatusMessageDto
    {
        public string Code { get; set; }
        public string Message { get; set; }
    }
}
