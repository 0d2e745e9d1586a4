/*
 * Declares an activity definition with no repository sources and no XML fields of its own, so all
 * XML reading and writing goes to the base definition.
 */
using System.Xml;

using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.Activity.Common.Activities
{
	public class DoNothingDef : ActivityDef
	{
		protected override string[] RepositorySourceNames
		{
			get { return null; }
		}

		public DoNothingDef()
		{ }

		protected override void WriteXml( XmlWriter writer )
		{
			base.WriteXml( writer );
		}

		protected override void SetValueFromXml( XmlReader reader )
		{
			switch ( reader.Name )
			{
				default:
					base.SetValueFromXml( reader );
					break;
			}
		}
	}
}
