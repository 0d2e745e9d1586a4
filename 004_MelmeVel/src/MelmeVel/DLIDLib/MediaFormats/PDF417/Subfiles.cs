/*
 * Read-only view over parsed subfiles keyed by subfile type. It keeps the dictionary it is given,
 * so lookups and counts reflect that dictionary. Enumeration yields the Subfile objects, while
 * SubfileTypes yields their keys.
 */
using System.Collections.Generic;
using System.Linq;
using App;

namespace MelmeVel.DLIDLib.MediaFormats.PDF417
{
    public class Subfiles : IEnumerable<Subfile>
    {
        internal Subfiles(Dictionary<string, Subfile> subfile)
        {
            m_subfiles = subfile;
        }

        private Dictionary<string, Subfile> m_subfiles;

        public Dictionary<string, Subfile>.KeyCollection SubfileTypes => m_subfiles.Keys;


        /// <summary>
        /// Throws KeyNotFoundException for an absent type, so check ContainsSubfile first.
        /// </summary>
        public Subfile this[string SubfileType] => m_subfiles[SubfileType];

        public int Count => m_subfiles.Count;

        public bool ContainsSubfile(string SubfileType)
        {
            return m_subfiles.ContainsKey(SubfileType);
        }

        IEnumerator<Subfile> IEnumerable<Subfile>.GetEnumerator()
        {
            return (IEnumerator<Subfile>) m_subfiles.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator) m_subfiles.Values.GetEnumerator();
        }

        public override string ToString()
        {
            var subfileTypes = new List<string>();

            foreach (var subfileType in SubfileTypes)
            {
                subfileTypes.Add(subfileType);
            }

            var cultureInfo = SharedState.Culture;
            const string format = @"Count: {0}, Subfiles: [{1}]";

            // Types are joined with commas in the dictionary's enumeration order, for example
            // Count: 2, Subfiles: [A, B].
            return string.Format(cultureInfo, format, m_subfiles.Count, string.Join(", ", subfileTypes.ToArray()));
        }
    }
}
