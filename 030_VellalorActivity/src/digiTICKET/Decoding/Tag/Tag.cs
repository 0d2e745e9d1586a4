/*
 * Holds a tag string exactly as given, without parsing it further.
 */
namespace Vellalor.Activity.digiTICKET.Decoding.Tag
{
    internal class Tag : IDecodedTag
    {
        public Tag(string value)
        {
            Value = value;
        }

        public string Value { get; set; }
    }
}
