/*
 * Describes capture targets for a decoded weight: it reports DecodedWeight as its object type, has
 * no child collections, and uses "Weight" as its path when built without one.
 */
using System;
using System.Collections.Generic;

namespace Vellalor.Activity.Common.Activities.Parsing.DecodedObjects.CaptureInfos
{
	public class WeightCaptureInfos : CaptureInfoCollection
	{
		private static string[] _PropertyNames = new string[] { "Lbs" };

		protected override IEnumerable<CaptureInfoCollection> ChildObjectProperties
		{
			get { return null; /* no child collections */ }
		}

		public override Type ObjectType
		{
			get { return typeof( DecodedObjects.DecodedWeight ); }
		}

		public WeightCaptureInfos( string path )
			: base( path )
		{
		}

		public WeightCaptureInfos()
			: this( "Weight" )
		{
		}
	}
}
