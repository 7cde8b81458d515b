namespace Velranex.Core.Models.General.BaseClasses
{
    /// <summary>
    /// A reference entry reduced to its id, code and (already localized) name.
    /// </summary>
    public class CodeNamePair
    {
        public int Id { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }
    }
}
