/*
 * Wraps five name parts in a read-only object. TryGetItem always builds it, so it returns true for
 * any input, including all nulls. ToString builds a display name in first, middle, last, suffix
 * order, skips null or empty parts and uses single spaces between them.
 */
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Name {
    public class DecodedNameProvider : IAssociatedItemProvider<string, string, string, string, string, IDecodedName> {
        /// <summary>
        /// Parts are stored exactly as passed: there is no trimming or case change.
        /// </summary>
        public bool TryGetItem(string firstName, string lastName, string middleNames, string suffix, string title, out IDecodedName result) {
            result = new DecodedName(firstName, lastName, middleNames, suffix, title);
            return result != default(IDecodedName);
        }

        private class DecodedName : IDecodedName {
            public DecodedName(string firstName, string lastName, string middleNames, string suffix, string title) {
                this.FirstName = firstName;
                this.LastName = lastName;
                this.MiddleNames = middleNames;
                this.Suffix = suffix;
                this.Title = title;
            }

            public string FirstName { get; private set; }

            public string LastName { get; private set; }

            public string MiddleNames { get; private set; }

            public string Suffix { get; private set; }

            public string Title { get; private set; }

            /// <summary>
            /// Title is stored but left out of this text. For example, first "Ann", no middle
            /// names, last "Lee", suffix "Jr" and title "Dr" give "Ann Lee Jr". When all parts are
            /// empty the result is an empty string.
            /// </summary>
            public override string ToString() {
                List<string> parts = new List<string>();

                if (!string.IsNullOrEmpty(this.FirstName)) {
                    parts.Add(this.FirstName);
                }

                if (!string.IsNullOrEmpty(this.MiddleNames)) {
                    parts.Add(this.MiddleNames);
                }

                if (!string.IsNullOrEmpty(this.LastName)) {
                    parts.Add(this.LastName);
                }

                if (!string.IsNullOrEmpty(this.Suffix)) {
                    parts.Add(this.Suffix);
                }

                return string.Join(" ", parts.ToArray());
            }
        }
    }
}
