/*
 * Describes capture targets for a decoded name: it reports DecodedName as its object type, has no
 * child collections, and uses "Name" as its path when built without one.
 */
using System;
using System.Collections.Generic;

namespace Vellalor.Activity.Common.Activities.Parsing.DecodedObjects.CaptureInfos
{
	public class NameCaptureInfos : CaptureInfoCollection
	{
		private static string[] _PropertyNames = new string[] { "Full", "Title", "First", "Middles", "Last", "Suffix" };

		protected override IEnumerable<CaptureInfoCollection> ChildObjectProperties
		{
			get { return null; /* no child collections */ }
		}

		public override Type ObjectType
		{
			get { return typeof( DecodedName ); }
		}

		public NameCaptureInfos( string path )
			: base( path )
		{
		}

		public NameCaptureInfos()
			: this( "Name" )
		{
		}
	}
}
