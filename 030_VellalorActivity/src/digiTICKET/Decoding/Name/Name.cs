/*
 * Holds the decoded parts of a name along with any warnings raised per component, and rebuilds a
 * display string from the parts.
 */
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.Activity.digiTICKET.Decoding.Name
{
    internal class Name : IDecodedName
    {
        /// <summary>
        /// Keyed by component; NameContextDecoder adds an entry for a component only when that
        /// component produced warnings.
        /// </summary>
        internal Dictionary<NameComponent, System.Collections.Generic.IEnumerable<string>> ComponentWarnings { get; private set; } = new Dictionary<NameComponent, System.Collections.Generic.IEnumerable<string>>();

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleNames { get; set; }
        public string Suffix { get; set; }
        public string Title { get; set; }

        /// <summary>
        /// Joins first, middle, last and suffix with single spaces and skips null or empty parts;
        /// Title is never included. First "John", Last "Smith" and Suffix "Jr" give "John Smith
        /// Jr".
        /// </summary>
        public override string ToString()
        {
            var tmp = new List<string>();
            if (!string.IsNullOrEmpty(this.FirstName))
            {
                tmp.Add(FirstName);
            }
            if (!string.IsNullOrEmpty(MiddleNames))
            {
                tmp.Add(MiddleNames);
            }
            if (!string.IsNullOrEmpty(LastName))
            {
                tmp.Add(LastName);
            }
            if (!string.IsNullOrEmpty(Suffix))
            {
                tmp.Add(Suffix);
            }
            return string.Join(" ", tmp.ToArray());
        }
    }
}
