/*
 * Row style for a table layout: its height is the band value kept by the base style, its
 * orientation is vertical, and that value is named Height.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels.Table
{
    [XmlAlias("RowStyle")]
    public class TableLayoutRowStyle : TableLayoutBandStyle
    {
        const string HEIGHT = "Height";

        /// <summary>
        /// One shared instance with automatic height, and its Height keeps a public setter.
        /// </summary>
        public static readonly TableLayoutRowStyle Default = new TableLayoutRowStyle {Height = VariableLength.Auto};

        public VariableLength Height
        {
            get { return Value; }
            set { Value = value; }
        }

        internal override Orientation Orientation
        {
            get { return Orientation.Vertical; }
        }

        protected override string ValueName
        {
            get
            {
                return HEIGHT;
            }
        }
    }
}
