/*
 * Capture settings for a height value: the class reports DecodedHeight as its object type and
 * returns null rather than an empty list for child collections. Its parameterless constructor uses
 * the path "Height".
 */
using System;
using System.Collections.Generic;

namespace Vellalor.Activity.Common.Activities.Parsing.DecodedObjects.CaptureInfos
{
    public class HeightCaptureInfos : CaptureInfoCollection
    {
        protected override IEnumerable<CaptureInfoCollection> ChildObjectProperties
        {
            get { return null; }
        }

        private static string[] _PropertyNames = new string[] { "Inches" };

        public override Type ObjectType
        {
            get { return typeof(DecodedHeight); }
        }

        public HeightCaptureInfos(string path)
            : base(path) {}

        public HeightCaptureInfos() : this("Height")
        { }
    }
}
