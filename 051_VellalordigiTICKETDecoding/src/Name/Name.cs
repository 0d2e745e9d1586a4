/*
 * Holds the decoded name parts along with per-component warnings. ToString joins first, middle,
 * last and suffix with single spaces and skips null or empty parts. Title is never included, so
 * Title "Dr", FirstName "John" and LastName "Smith" render as "John Smith".
 */
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Decoding.Name
{
	internal class Name : IDecodedName
	{
		internal Dictionary<NameComponent, IEnumerable<string>> ComponentWarnings { get; private set; }

		public string FirstName { get; set; }

		public string LastName { get; set; }

		public string MiddleNames { get; set; }

		public string Suffix { get; set; }

		public string Title { get; set; }

		public override string ToString()
		{
			var names = new List<string>();
			if (!string.IsNullOrEmpty(FirstName))
			{
				names.Add(FirstName);
			}

			if (!string.IsNullOrEmpty(MiddleNames))
			{
				names.Add(MiddleNames);
			}

			if (!string.IsNullOrEmpty(LastName))
			{
				names.Add(LastName);
			}

			if (!string.IsNullOrEmpty(Suffix))
			{
				names.Add(Suffix);
			}

			return string.Join(" ", names.ToArray());
		}
	}
}
