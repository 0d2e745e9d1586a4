/*
 * Read-only view over the subfiles of one barcode, keyed by subfile type. It keeps the dictionary
 * handed to its internal constructor rather than a copy, so lookups, Count and enumeration all
 * read that same map.
 */
using System.Collections;
using System.Collections.Generic;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.SymbologyPDF;
using MelmeVel.DLIDLib.UnitNormalization;
using MelmeVel.DLIDLib.XMLLib;
using DriverLicense;

namespace MelmeVel.DLIDLib.MediaFormats.PDF417
{
	public class Subfiles : IEnumerable<Subfile>
	{
		// Private Fields
		private Dictionary<string, Subfile> subfiles;

		// Constructor
		internal Subfiles(Dictionary<string, Subfile> subfiles)
		{
			this.subfiles = subfiles;
		}

		// Properties
		public Dictionary<string, Subfile>.KeyCollection SubfileTypes
		{
			get
			{
				Dictionary<string, Subfile>.KeyCollection returnValue = default;
				returnValue = subfiles.Keys;
				return returnValue;
			}
		}
		// Indexer
		public Subfile this[string SubfileType]
		{
			// Throws KeyNotFoundException for a type that is not present; ContainsSubfile can
			// check first.
			get
			{
				Subfile returnValue = default;
				returnValue = subfiles[SubfileType];
				return returnValue;
			}
		}

		public int Count
		{
			get
			{
				int returnValue = default;
				returnValue = subfiles.Count;
				return returnValue;
			}
		}

		public bool ContainsSubfile(string SubfileType)
		{
			bool returnValue = default;
			returnValue = subfiles.ContainsKey(SubfileType);
			return returnValue;
		}

		// Interface Implementations
		IEnumerator<Subfile> IEnumerable<Subfile>.GetEnumerator()
		{
			// Enumeration yields the Subfile objects, while SubfileTypes gives their keys.
			IEnumerator<Subfile> returnValue = default;
			returnValue = subfiles.Values.GetEnumerator();
			return returnValue;
		}

        IEnumerator IEnumerable.GetEnumerator()
		{
			IEnumerator returnValue = default;
			returnValue = subfiles.Values.GetEnumerator();
            return returnValue;
		}
        /// <summary>
        /// Lists the count and the type keys in dictionary order, e.g. 2 Subfiles: DL,ZC.
        /// </summary>
        public override string ToString()
        {
            List<string> rvs = new List<string>();
            foreach (var sf in SubfileTypes)
            {
                rvs.Add(sf);
            }
            return string.Format(LicensingModule.Culture, "{0} Subfiles: {1}", subfiles.Count, string.Join(",", rvs.ToArray()));
        }
	}
}
