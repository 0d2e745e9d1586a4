/*
 * Describes one row or column size of a table layout, together with the kind of band it is and its
 * index in the source it came from. Implicit conversions turn it into a RowStyle or ColumnStyle
 * subclass that copies the size type, value, band type and original index. Those subclasses also
 * implement IRelativeBandInformation, so code holding only the WinForms style can still read the
 * band type and index back.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Views.Utils
{
    class TableBandStyle : TableLayoutStyle, IRelativeBandInformation
    {
        #region From Wrapped Type

        /// <summary>
        /// Hides the inherited SizeType with a private setter but stores into the base property, so
        /// the wrapped TableLayoutStyle holds the same value.
        /// </summary>
        public SizeType SizeType {
            get { return base.SizeType; }
            private set { base.SizeType = value; }
        }
        #endregion
        #region From IRelativeBandInformation

        /// <summary>
        /// Kept here because TableLayoutStyle itself has no size value; RowStyle calls it Height
        /// and ColumnStyle calls it Width.
        /// </summary>
        private float _Value;
        public float Value {
            get { return _Value; }
            private set { _Value = value; }
        }
        #endregion

        #region Constructors

        public TableBandStyle(TableBandType bandType, int originalBandStyleIndex, SizeType type, float value)
        {
            BandType = bandType;
            OriginalIndex = originalBandStyleIndex;
            SizeType = type;
            Value = value;
        }

        #endregion

        #region IRelativeBandInformation Members

        private TableBandType _BandType;
        public TableBandType BandType
        {
            get { return _BandType; }
            private set { _BandType = value; }
        }

        private int _OriginalIndex;
        public int OriginalIndex
        {
            get { return _OriginalIndex; }
            private set { _OriginalIndex = value; }
        }

        #endregion

        #region Conversions

        /// <summary>
        /// Each conversion builds a new style. For example, a band made with SizeType.Percent and
        /// 50 yields a RowStyle with Height 50 and the same band type and index. Nothing checks
        /// BandType, so any band can be converted to either kind.
        /// </summary>
        public static implicit operator RowStyle(TableBandStyle tableBandStyle)
        {
            return new RowStyleEx(tableBandStyle);
        }

        public static implicit operator ColumnStyle(TableBandStyle tableBandStyle)
        {
            return new ColumnStyleEx(tableBandStyle);
        }
        #endregion
        #region Extension Classes

        private class RowStyleEx : RowStyle, IRelativeBandInformation
        {

            public RowStyleEx(TableBandStyle bandStyle)
                : base(bandStyle.SizeType, bandStyle.Value)
            {
                BandType = bandStyle.BandType;
                OriginalIndex = bandStyle.OriginalIndex;
            }

            private TableBandType _BandType;
            public TableBandType BandType
            {
                get { return _BandType; }
                private set { _BandType = value; }
            }

            private int _OriginalIndex;
            public int OriginalIndex
            {
                get { return _OriginalIndex; }
                private set { _OriginalIndex = value; }
            }
        }

        private class ColumnStyleEx : ColumnStyle, IRelativeBandInformation
        {

            public ColumnStyleEx(TableBandStyle bandStyle)
                : base(bandStyle.SizeType, bandStyle.Value)
            {
                BandType = bandStyle.BandType;
                OriginalIndex = bandStyle.OriginalIndex;
            }

            private TableBandType _BandType;
            public TableBandType BandType
            {
                get { return _BandType; }
                private set { _BandType = value; }
            }

            private int _OriginalIndex;
            public int OriginalIndex
            {
                get { return _OriginalIndex; }
                private set { _OriginalIndex = value; }
            }
        }
        #endregion
    }
}
