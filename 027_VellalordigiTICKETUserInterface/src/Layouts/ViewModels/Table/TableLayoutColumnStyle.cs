/*
 * Column style whose single band value is the column width. It is stored under the Width element
 * and reports horizontal orientation.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels.Table
{
    [XmlAlias("ColumnStyle")]
    public class TableLayoutColumnStyle : TableLayoutBandStyle
    {
        /// <summary>
        /// Default is one shared instance set to Stretch, and because Width has a public setter,
        /// assigning to it changes that shared instance.
        /// </summary>
        public static readonly TableLayoutColumnStyle Default = new TableLayoutColumnStyle()
                                                                {
                                                                    Width = VariableLength.Stretch
                                                                };

        private const String WIDTH = "Width";

        /// <summary>
        /// Width is only a view over the base Value, so it shares Value's change check and notifies
        /// as "Width".
        /// </summary>
        public VariableLength Width
        {
            get { return Value; }
            set { Value = value; }
        }

        internal override Orientation Orientation
        {
            get { return Orientation.Horizontal; }
        }

        protected override String ValueName
        {
            get { return WIDTH; }
        }
    }
}
