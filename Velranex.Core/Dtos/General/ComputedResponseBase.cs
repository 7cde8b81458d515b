/*
 * An empty class with only a public parameterless constructor and no members.
 */
namespace Velranex.Core.Dtos.General
{
    public class ComputedResponseBase
    {
        public ComputedResponseBase()
        { }
    }
}
