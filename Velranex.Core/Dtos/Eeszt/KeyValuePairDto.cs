/*
 * Holds a key and value pair under an element name.
 */
namespace Velranex.Core.Dtos.Eeszt
{
    public class KeyValuePairDto
    {
        public string ElementName { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }
    }
}
