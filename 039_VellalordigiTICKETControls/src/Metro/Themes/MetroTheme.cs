using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using System.Drawing.Imaging;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Themes
{
    /// <summary>
	/// Represents a base <see cref="MetroCollection{T,TKey,TValue}"/> for <see cref="MetroTheme"/>.
    /// </summary>
    [XmlType("Theme")]
    internal sealed class MetroTheme : MetroDictionaryBase<string, string, MetroObjectTheme>, IDisposable
    {
        private MetroCommon _Common;
        private DisposableCache<Color, Brush> _BrushCache;
        private DisposableCache<PenDescriptor, Pen> _PenCache;
        private CachedFontConverter _CachedFontConverter;
        private DisposableCache<KeyValuePair<Color, Color>, ImageAttributes> _ImageAttributesCache;

        /// <summary>
        /// The cached font converter, exposed as a plain TypeConverter.
        /// </summary>
        internal TypeConverter CachedFontConverter { get { return _CachedFontConverter; } }

        /// <summary>
        /// Gets or sets the <see cref="MetroCommon"/>.
        /// </summary>
        public MetroCommon Common { get { return _Common; } internal set { if (!Equals(_Common, value)) { var oldValue = _Common; _Common = value; OnCommonChanged(oldValue, value); } } }

        /// <summary>
        /// Gets the <see cref="Brush"/> cache.
        /// </summary>
        private DisposableCache<Color, Brush> BrushCache { get { return _BrushCache; } }

        /// <summary>
        /// Gets the default value of <see cref="MetroObject.KeyFilter"/>.
        /// </summary>
        protected override object DefaultSupportValue { get { return string.Empty; } }

        /// <summary>
        /// Gets a value indicating whether this <see cref="MetroObject"/> is constant.
        /// </summary>
        internal override bool IsConstant
        {
            get
            {
                // Constant only when the base is constant and Common, if set, is constant.
                return base.IsConstant && (Common == null || Common.IsConstant);
            }
        }

        /// <summary>
        /// Gets the <see cref="MetroObjectTheme"/>s.
        /// </summary>
        public IEnumerable<MetroObjectTheme> ObjectThemes { get { return Values; } }

        /// <summary>
        /// Gets the <see cref="Pen"/> cache.
        /// </summary>
        private DisposableCache<PenDescriptor, Pen> PenCache { get { return _PenCache; } }

        /// <summary>
        /// Gets the <see cref="ImageAttributes"/> cache.
        /// </summary>
        private DisposableCache<KeyValuePair<Color, Color>, ImageAttributes> ImageAttributesCache { get { return _ImageAttributesCache; } }

        /// <summary>
        /// Initializes this <see cref="MetroTheme"/>.
        /// </summary>
        public MetroTheme()
        {
            Initialize();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns a <see cref="Brush"/> from the cache.  If it doesn't exist, create and cache it.
        /// </summary>
        /// <param name="color">The <see cref="Color"/> used in creating the <see cref="Brush"/>.</param>
        /// <returns>A <see cref="Brush"/> created from <paramref name="color"/> that exists in the cache.</returns>
        internal Brush GetCachedBrush(Color color)
        {
            // The brush stays in the cache and is handed out again for the same color, so callers
            // must not dispose it.
            return BrushCache[color];
        }

        /// <summary>
        /// Returns an <see cref="ImageAttributes"/> from the cache.  If it doesn't exist, create and cache it.
        /// </summary>
        /// <param name="fromColor">The <see cref="Color"/> to recolor from.</param>
        /// <param name="toColor">The <see cref="Color"/> to recolor to.</param>
        /// <returns>An <see cref="ImageAttributes"/> created from the specified parameters that exists in the cache.</returns>
        internal ImageAttributes GetCachedImageAttributes(Color fromColor, Color toColor)
        {
            // The key is an ordered pair: (a, b) and (b, a) are separate entries.
            return ImageAttributesCache[new KeyValuePair<Color, Color>(fromColor, toColor)];
        }

        /// <summary>
        /// Returns a <see cref="Pen"/> from the cache.  If it doesn't exist, create and cache it.
        /// </summary>
        /// <param name="value">The <see cref="PenDescriptor"/> used in creating the <see cref="Pen"/>.</param>
        /// <returns>A <see cref="Pen"/> created from <paramref name="value"/> that exists in the cache.</returns>
        internal Pen GetCachedPen(PenDescriptor value)
        {
            return PenCache[value];
        }

        /// <summary>
        /// Returns a <see cref="Pen"/> from the cache.  If it doesn't exist, create and cache it.
        /// </summary>
        /// <param name="color">The color of the <see cref="Pen"/>.</param>
        /// <param name="width">The width of the <see cref="Pen"/>.</param>
        /// <returns>A <see cref="Pen"/> created from the specified parameters that exists in the cache.</returns>
        internal Pen GetCachedPen(Color color, float width)
        {
            // Descriptor fields not set here keep their default values.
            return GetCachedPen(new PenDescriptor
            {
                Color = color,
                Width = width
            });
        }

        /// <summary>
        /// Returns an <see cref="IEnumerable{MetroObject}"/> containing the immediate children of this <see cref="MetroObject"/>.
        /// </summary>
        /// <returns>An <see cref="IEnumerable{MetroObject}"/> containing the immediate children of this <see cref="MetroObject"/>.</returns>
        internal override IEnumerable<MetroObject> GetChildren()
        {
            // Common, when set, comes before the other children.
            return Common != null
                ? Enumerable.Concat(new[] {Common}, base.GetChildren())
                : base.GetChildren();
        }

        /// <summary>
        /// Initializes all cached value for this <see cref="MetroTheme"/>.
        /// </summary>
        private void Initialize()
        {
            // Each cache compares its keys with the MetroComparerProvider default comparer.
            _BrushCache = new DisposableCache<Color, Brush>(CreateBrush, MetroComparerProvider<Color>.Default);
            _CachedFontConverter = new CachedFontConverter();
            _ImageAttributesCache = new DisposableCache<KeyValuePair<Color, Color>, ImageAttributes>(CreateImageAttributes, MetroComparerProvider<KeyValuePair<Color, Color>>.Default);
            _PenCache = new DisposableCache<PenDescriptor, Pen>(CreatePen, MetroComparerProvider<PenDescriptor>.Default);
        }

        /// <summary>
        /// Invalidates this <see cref="MetroTheme"/>.
        /// </summary>
        protected override void Invalidate()
        {
            base.Invalidate();
            // Exchange takes the cache out of the field, and using disposes it; a null is skipped.
            // Brushes, pens and attributes built before the invalidation are not reused.
            using (Interlocked.Exchange(ref _BrushCache, null)) { }
            using (Interlocked.Exchange(ref _PenCache, null)) { }
            using (Interlocked.Exchange(ref _CachedFontConverter, null)) { }
            using (Interlocked.Exchange(ref _ImageAttributesCache, null)) { }
            // Unlike Dispose, the caches are usable again afterwards, now empty.
            Initialize();
        }

        /// <summary>
        /// Merges all single instances (there are no instance groups) of the specified <typeparamref name="TKey"/> in this <see cref="MetroDictionaryBase{T,TKey,TValue}"/> together.
        /// </summary>
        /// <param name="key">The <typeparamref name="TKey"/> of all <see cref="MetroDictionaryBase{T,TKey,TValue}"/> to merge.</param>
        protected override MetroObjectTheme Merge(string key)
        {
            return MetroObjectTheme.Merge(key, this);
        }

        /// <summary>
        /// Raised when <see cref="Common"/> changes.
        /// </summary>
        private void OnCommonChanged(MetroCommon oldValue, MetroCommon newValue)
        {
            // The old value is detached only if it still points here; the new one is attached only
            // if not already.
            if (oldValue != null && Equals(oldValue.Parent, this)) oldValue.SetParent(null);
            if (newValue != null && !Equals(newValue.Parent, this)) newValue.SetParent(this);
        }

        /// <summary>
        /// Determines whether the specified <see cref="MetroObject.KeyFilter"/> is supported by this <see cref="MetroObject"/>.
        /// </summary>
        /// <param name="key">The <see cref="MetroObject.KeyFilter"/> to check for support.</param>
        /// <returns><c>true</c> if the <see cref="MetroObject.KeyFilter"/> is supported; otherwise, <c>false.</c></returns>
        internal override bool Supports(string key)
        {
            // Every key is accepted.
            return true;
        }

        /// <summary>
        /// Attempts to combine the support values of two <see cref="MetroObject"/>s together.
        /// </summary>
        /// <param name="value1">The first value to combine.</param>
        /// <param name="value2">The second value to combine.</param>
        /// <param name="result">The combine result.</param>
        /// <returns>A <see cref="bool"/> indicating whether the <paramref name="value1"/> and <paramref name="value2"/> were successfully combined.</returns>
        protected override bool TryCombineSupport(object value1, object value2, out object result)
        {
            // The first value wins and the second is ignored. It fails only when the first is
            // null.
            result = value1;
            return result != null;
        }

        /// <summary>
        /// Attempts to parse the specified <see cref="MetroObject.Key"/> of this <see cref="MetroTheme"/>'s item.
        /// </summary>
        /// <param name="key">The <see cref="MetroObject.Key"/> to parse.</param>
        /// <param name="result">The parsed value.</param>
        /// <returns>A <see cref="bool"/> value indicating whether the specified <see cref="MetroObject.Key"/> was successfully parsed.</returns>
        protected override bool TryParseItemKey(string key, out string result)
        {
            return MetroObjectTheme.TryParseKeyValue(key, out result);
        }

        /// <summary>
        /// Attempts to parse the specified <see cref="MetroObject.Key"/> of this <see cref="MetroObject"/>.
        /// </summary>
        /// <param name="value">The <see cref="MetroObject.Key"/> to parse.</param>
        /// <param name="result">The parsed value.</param>
        /// <returns>A <see cref="bool"/> value indicating whether the specified <see cref="MetroObject.Key"/> was successfully parsed.</returns>
        protected override bool TryParseKey(string value, out string result)
        {
            return TryParseKeyValue(value, out result);
        }

        /// <summary>
        /// Attempts to parse the specified <see cref="MetroObject.KeyFilter"/> of this <see cref="MetroDictionaryBase{T,TKey,TValue}"/>'s item.
        /// </summary>
        /// <param name="value">The <see cref="MetroObject.Key"/> to parse.</param>
        /// <param name="result">The parsed value.</param>
        /// <returns>A <see cref="bool"/> value indicating whether the specified <see cref="MetroObject.Key"/> was successfully parsed.</returns>
        protected override bool TryParseSupport(string value, out object result)
        {
            result = value;
            return result != null;
        }

        /// <summary>
        /// Dispose(false) touches none of the caches: other finalizable objects must not be used
        /// from a finalizer.
        /// </summary>
        ~MetroTheme()
        {
            Dispose(false);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches from the parent before releasing the caches.
                SetParent(null);
                // Afterwards the cache fields are null, so the GetCached methods must not be
                // called after Dispose.
                using (Interlocked.Exchange(ref _BrushCache, null)) { }
                using (Interlocked.Exchange(ref _PenCache, null)) { }
                using (Interlocked.Exchange(ref _CachedFontConverter, null)) { }
                using (Interlocked.Exchange(ref _ImageAttributesCache, null)) { }
            }
        }

        private static Brush CreateBrush(Color value)
        {
            return new SolidBrush(value);
        }

        private static ImageAttributes CreateImageAttributes(KeyValuePair<Color, Color> value)
        {
            var result = new ImageAttributes();
            try
            {
                // If building the color matrix throws, the new ImageAttributes is disposed before
                // the exception is rethrown, so its native handle is not left open.
                result.SetColorMatrix(value.Key.CreateTransformColorMatrix(value.Value));
            }
            catch
            {
                result.Dispose();
                throw;
            }
            return result;
        }

        private static Pen CreatePen(PenDescriptor value)
        {
            // Every pen setting comes from the descriptor, so descriptors that compare equal share
            // one pen.
            return new Pen(value.Color, value.Width)
            {
                Alignment = value.Alignment,
                DashCap = value.DashCap,
                DashOffset = value.DashOffset,
                DashStyle = value.DashStyle,
                EndCap = value.EndCap,
                LineJoin = value.LineJoin,
                MiterLimit = value.MiterLimit,
                StartCap = value.StartCap
            };
        }

        /// <summary>
        /// Merges all defined item defined by the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="parent">The parent.</param>
        internal static MetroTheme Merge([NotNull] string key, [NotNull] MetroObject parent)
        {
            if (key == null) throw new ArgumentNullException("key");
            if (parent == null) throw new ArgumentNullException("parent");
            var result = Merge<string, MetroTheme, string, MetroObjectTheme>(key, parent);
            // The merged theme always gets a new, empty MetroCommon.
            result.Common = new MetroCommon();
            return result;
        }

        /// <summary>
        /// Any non-null string is accepted unchanged; null fails.
        /// </summary>
        internal static bool TryParseKeyValue(string value, out string result)
        {
            result = value;
            return result != null;
        }
    }
}
