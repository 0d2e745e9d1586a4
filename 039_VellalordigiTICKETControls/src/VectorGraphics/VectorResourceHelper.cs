/*
 * Provides vector graphics stored as byte-array static properties on type T, found through
 * reflection. Culture and ResourceManager pass straight through to T's static Culture and
 * ResourceManager properties. The indexer builds a ScalableVectorGraphic from the named property's
 * bytes and caches it per helper instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
namespace Vellalor.digiTICKET.Controls.VectorGraphics
{
    public sealed class VectorResourceHelper<T>
    {
        /// <summary>
        /// Looked up once for each closed type T. It is null when T has no static Culture property,
        /// and then the Culture accessors fail with NullReferenceException.
        /// </summary>
        private static readonly PropertyInfo _CultureProperty = typeof(T).GetProperty("Culture", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);

        private static readonly PropertyInfo _ResourceManagerProperty = typeof(T).GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);

        /// <summary>
        /// Keys are compared ordinally, so names are case-sensitive. The key is the name alone, so
        /// a graphic cached before Culture changes is still returned afterwards.
        /// </summary>
        private IDictionary<string, VectorGraphic> _CachedVectorGraphicsByProperty = new Dictionary<string, VectorGraphic>(StringComparer.Ordinal);

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public CultureInfo Culture
        {
            get
            {
                return (CultureInfo)_CultureProperty.GetValue(null, null);
            }
            set
            {
                _CultureProperty.SetValue(null, value, null);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public ResourceManager ResourceManager
        {
            get
            {
                return (ResourceManager)_ResourceManagerProperty.GetValue(null, null);
            }
        }

        public VectorGraphic this[string propertyName]
        {
            get
            {
                return GetVectorGraphicFromProperty(propertyName);
            }
        }

        private VectorGraphic GetVectorGraphicFromProperty(string propertyName)
        {
            VectorGraphic vectorGraphic;
            if (!_CachedVectorGraphicsByProperty.TryGetValue(propertyName, out vectorGraphic))
            {
                byte[] resourcePropertyValue = GetResourcePropertyValue(propertyName);
                vectorGraphic = new ScalableVectorGraphic(resourcePropertyValue);
                // The graphic is cached only after it has been built. If the lookup or
                // construction throws, nothing is stored and the next request tries again.
                _CachedVectorGraphicsByProperty[propertyName] = vectorGraphic;
            }
            return vectorGraphic;
        }

        /// <summary>
        /// Throws InvalidOperationException when T has no static property with that name. A
        /// property whose value is not a byte array fails the cast with InvalidCastException.
        /// </summary>
        private static byte[] GetResourcePropertyValue(string name)
        {
            PropertyInfo property = typeof(T).GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            if (property == null)
            {
                throw new InvalidOperationException();
            }
            return (byte[])property.GetValue(null, null);
        }
    }
}
