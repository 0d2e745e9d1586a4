/*
 * Keeps one ImageList per image size, shared by tree views and tab controls, and keeps every list
 * in step with the set of registered importers. A list is created on the first request for its
 * size and holds four built-in vector icons plus each registered importer's type icons, keyed by
 * the import type's full name. Registering or unregistering an importer adds or removes its icons
 * in every list already created, so lists made before and after a registration hold the same keys.
 * Images exposes named vector graphics from one resource helper.
 */
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.VectorGraphics;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider
{
    public static class SharedImageList
    {
        #region Fields (2)

        /// <summary>
        /// Keyed by image size, so a TreeView and a TabControl asking for the same size get the
        /// same ImageList instance.
        /// </summary>
        private static IDictionary<Size, ImageList> _ImageLists = new Dictionary<Size, ImageList>();
        /// <summary>
        /// Holds importers in registration order; Add rejects duplicates, so each importer appears
        /// once.
        /// </summary>
        private static IList<IModuleDataImporter> _Importers = new List<IModuleDataImporter>();

        #endregion Fields

        #region Methods (13)

        internal static void Add([NotNull] IModuleDataImporter importer)
        {
            if (importer == null)
                throw new ArgumentNullException("importer");

            // Registering the same importer a second time throws, which keeps its icons from being
            // added twice to every list.
            if (_Importers.Contains(importer))
                throw new InvalidOperationException();

            _Importers.Add(importer);
            // Lists created earlier are brought up to date here; lists created later pick the
            // importer up in CreateImageList.
            foreach (ImageList imageList in _ImageLists.Values)
                AddImages(importer, imageList);
        }

        private static void AddImages(IModuleDataImporter importer, ImageList imageList)
        {
            Size imageSize = imageList.ImageSize;
            // Each icon is stored under the import type's full name, the same key RemoveImages
            // uses to take it out again.
            foreach (var item in importer.ImportTypeIcons)
                imageList.Images.Add(item.Key.FullName, GetImage(item.Value, imageSize));
        }

        internal static void AddRange([NotNull] IEnumerable<IModuleDataImporter> importers)
        {
            if (importers == null)
                throw new ArgumentNullException("importers");

            // Stops at the first importer that throws in Add; the ones before it stay registered.
            foreach (IModuleDataImporter item in importers)
                Add(item);
        }

        internal static bool Contains([NotNull]IModuleDataImporter importer)
        {
            if (importer == null)
                throw new ArgumentNullException("importer");

            return _Importers.Contains(importer);
        }

        private static ImageList CreateImageList(Size imageSize)
        {
            ImageList value = new ImageList() { ImageSize = imageSize };

            // Built-in vector icons are rasterized at exactly the list's size, for example 16 by
            // 16 pixels for the fallback size.
            value.Images.Add("Hit", Images.Hit.Rasterize(imageSize.Width, imageSize.Height));
            value.Images.Add("Operator", Images.Operator.Rasterize(imageSize.Width, imageSize.Height));
            value.Images.Add("RegisteredVehicle", Images.RegisteredVehicle.Rasterize(imageSize.Width, imageSize.Height));
            value.Images.Add("Session", Images.Session.Rasterize(imageSize.Width, imageSize.Height));

            foreach (IModuleDataImporter item in _Importers)
                AddImages(item, value);

            return value;
        }

        private static Image GetImage(object image, Size defaultImageSize)
        {
            Image value;

            // Bitmaps are used as given, vector graphics are rasterized at the list's size, and
            // any other object throws NotSupportedException.
            Image valueAsImage = image as Image;
            if (valueAsImage != null)
                value = valueAsImage;
            else
            {
                VectorGraphic valueAsVectorGraphic = image as VectorGraphic;
                if (valueAsVectorGraphic != null)
                    value = valueAsVectorGraphic.Rasterize(defaultImageSize.Width, defaultImageSize.Height);
                else
                    throw new NotSupportedException();
            }

            return value;
        }

        /// <value>
        /// Gets an instance of <see cref="ImageList"/> for the
        /// <see cref="TreeView"/> control.
        /// </value>
        /// <param name="value">
        /// The control for which to retrieve an image list.
        /// </param>
        /// <returns>
        /// An instance of <see cref="ImageList"/> for the
        /// <see cref="TreeView"/> control.
        /// </returns>
        public static ImageList GetImageList([NotNull]TreeView value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            // An empty size from the control falls back to 16 by 16, so the dictionary never gets
            // an empty-size key.
            Size defaulImageSize = value.GetDefaultImageSize();
            if (defaulImageSize.IsEmpty)
                defaulImageSize = new Size(16, 16);

            ImageList value2;
            IDictionary<Size, ImageList> imageLists = _ImageLists;
            // The first call for a size builds and stores the list; later calls for that size
            // return the cached one.
            if (imageLists.TryGetValue(defaulImageSize, out value2) == false)
                imageLists[defaulImageSize] = value2 = CreateImageList(defaulImageSize);

            return value2;
        }

        /// <value>
        /// Gets an instance of <see cref="ImageList"/> for the
        /// <see cref="TabControl"/> control.
        /// </value>
        /// <param name="value">
        /// The control for which to retrieve an image list.
        /// </param>
        /// <returns>
        /// An instance of <see cref="ImageList"/> for the
        /// <see cref="TabControl"/> control.
        /// </returns>
        public static ImageList GetImageList([NotNull]TabControl value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            // Same rules as the TreeView overload: an empty default size becomes 16 by 16, and the
            // list is shared per size.
            Size defaulImageSize = value.GetDefaultImageSize();
            if (defaulImageSize.IsEmpty)
                defaulImageSize = new Size(16, 16);

            ImageList value2;
            IDictionary<Size, ImageList> imageLists = _ImageLists;
            if (imageLists.TryGetValue(defaulImageSize, out value2) == false)
                imageLists[defaulImageSize] = value2 = CreateImageList(defaulImageSize);

            return value2;
        }
        
        internal static bool Remove([NotNull]IModuleDataImporter importer)
        {
            if (importer == null)
                throw new ArgumentNullException("importer");

            // Icons are only taken out when the importer was registered; an unknown importer
            // returns false and leaves every list as it was.
            bool value = _Importers.Remove(importer);
            if (value)
            {
                foreach (ImageList imageList in _ImageLists.Values)
                    RemoveImages(importer, imageList);
            }

            return value;
        }

        private static void RemoveImages(IModuleDataImporter importer, ImageList imageList)
        {
            // Removes by key, the import type's full name, matching the keys AddImages used.
            foreach (var item in importer.ImportTypeIcons)
                imageList.Images.RemoveByKey(item.Key.FullName);
        }

        internal static void RemoveRange([NotNull] IEnumerable<IModuleDataImporter> importers)
        {
            if (importers == null)
                throw new ArgumentNullException("importers");

            // Each importer is removed on its own; unregistered ones are passed over, since Remove
            // just returns false for them.
            foreach (IModuleDataImporter item in importers)
                Remove(item);
        }

        #endregion Methods
    }

    /// <summary>
    /// Static accessors over one vector resource helper; each property looks up a fixed resource
    /// name, and GetImage takes any name.
    /// </summary>
    public class Images
    {
        #region Fields (1)

        private static VectorResourceHelper<ImagesVectorResources> _VectorResourceHelper = new VectorResourceHelper<ImagesVectorResources>();

        #endregion Fields

        #region Properties (9)

        public static VectorGraphic Hit
        {
            get
            {
                return _VectorResourceHelper["Hit"];
            }
        }

        public static VectorGraphic LogOffRequest
        {
            get
            {
                return _VectorResourceHelper["LogOffRequest"];
            }
        }

        public static VectorGraphic LogOnRequest
        {
            get
            {
                return _VectorResourceHelper["LogOnRequest"];
            }
        }

        public static VectorGraphic ModuleDataProvider
        {
            get
            {
                return _VectorResourceHelper["ModuleDataProvider"];
            }
        }

        public static VectorGraphic RestartM2M
        {
            get
            {
                return _VectorResourceHelper["RestartM2M"];
            }
        }

        public static VectorGraphic Operator
        {
            get
            {
                return _VectorResourceHelper["Operator"];
            }
        }

        public static VectorGraphic RegisteredVehicle
        {
            get
            {
                return _VectorResourceHelper["RegisteredVehicle"];
            }
        }

        public static VectorGraphic Remove
        {
            get
            {
                return _VectorResourceHelper["Remove"];
            }
        }

        public static VectorGraphic Session
        {
            get
            {
                return _VectorResourceHelper["Session"];
            }
        }

        #endregion Properties

        #region Methods (1)

        /// <summary>
        /// Looks up any resource name, including keys the named properties do not cover.
        /// </summary>
        public static VectorGraphic GetImage(string key)
        {
            return _VectorResourceHelper[key];
        }

        #endregion Methods
    }
}
