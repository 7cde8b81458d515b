/*
 * Pairs an integer id with a code string and a name string.
 */
namespace Velranex.Core.Dtos.Eeszt
{
    public class CodeNamePairDto
    {
        public int Id { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }
    }
}
