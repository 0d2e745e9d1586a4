/*
 * Caches one rectangle per MetroBoundsPortion for a single size. Setting bounds for a different
 * size wipes every entry first, and lookups for another size or an empty size always miss.
 */
using System;
using System.Drawing;
using System.Linq;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal class MetroBoundsCache
    {
        private Size _CachedSize;
        private readonly bool[] _HasValues;
        /// <summary>
        /// The arrays are sized by the largest enum value, so each portion's integer value is its
        /// index and must lie between 0 and that maximum.
        /// </summary>
        private static readonly int _MaxIndex = Enum.GetValues(typeof(MetroBoundsPortion)).Cast<int>().Max();
        private readonly Rectangle[] _Values;

        public MetroBoundsCache()
        {
            _Values = new Rectangle[_MaxIndex + 1];
            _HasValues = new bool[_MaxIndex + 1];
        }

        public void Invalidate()
        {
            // Only the flags are cleared; old rectangles remain but cannot be read until they are
            // set again.
            Array.Clear(_HasValues, 0, _HasValues.Length);
        }

        public void SetBounds(Size size, MetroBoundsPortion portion, Rectangle value)
        {
            // Empty sizes and empty rectangles are rejected, so the initial empty size never
            // matches a lookup.
            if (size.IsEmpty) throw new ArgumentOutOfRangeException("size");
            if (value.IsEmpty) throw new ArgumentOutOfRangeException("value");
            if (size != _CachedSize)
            {
                Invalidate();
                _CachedSize = size;
            }
            var index = (int)portion;
            _Values[index] = value;
            _HasValues[index] = true;
        }

        public bool TryGetBounds(Size size, MetroBoundsPortion portion, out Rectangle result)
        {
            var success = false;
            result = default(Rectangle);
            if (!size.IsEmpty && size == _CachedSize)
            {
                var index = (int)portion;
                if (_HasValues[index])
                {
                    result = _Values[index];
                    success = true;
                }
            }
            return success;
        }
    }
}
