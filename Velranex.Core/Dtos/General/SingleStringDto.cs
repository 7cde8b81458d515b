/*
 * Wraps a single string that starts empty rather than null.
 */
namespace Velranex.Core.Dtos.General
{
    public class SingleStringDto
    {
        public string String { get; set; } = string.Empty;

        public SingleStringDto()
        { }
    }
}
