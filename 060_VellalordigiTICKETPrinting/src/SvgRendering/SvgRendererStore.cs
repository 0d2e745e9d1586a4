/*
 * Picks the single renderer registered as an extension of a lazily created default store. Exactly
 * one registered renderer is accepted. None or several produce a ValidationException, which
 * TryGetConfiguredRenderer returns and ConfiguredRenderer throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;
using Vellalor.digiTICKET.Utilities.Text;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
    public class SvgRendererStore
        : ExtensibleStore<ISvgRenderer>
    {
        #region Default
        /// <summary>
        /// Created on first use by the Default getter and reused afterwards.
        /// </summary>
        private static SvgRendererStore _Default;
        internal static bool TryGetConfiguredRenderer(out Exception error, out ISvgRenderer renderer)
        {
            // The count selects the case: 0 and 2 or more each fail with their own message, and
            // only 1 goes on to fetch the renderer.
            int count = Default.Extensions.Count;
            switch (count)
            {
                case 0:
                    renderer = null;
                    error = new ValidationException("There are currently no printing devices setup on your device");
                    break;
                case 1:
                {
                    IEnumerable<ISvgRenderer> renderers;
                    
                    if (!Default.TryGetItems(out renderers))
                    {
                        renderer = null;
                        error = new ValidationException("Unable to get first renderer");
                    }
                    else
                    {
                        renderer = renderers.First();
                        error = null;
                    }
                } break;
                default:
                    renderer = null;
                    error = new ValidationException("Multiple printing devices are setup with your device. Please remove one before continuing");
                    break;
            }

            // Success is judged by the renderer alone. The error is set on every failure path and
            // is null on success.
            return renderer != null;
        }

        private static SvgRendererStore Default
        {
            get
            {
                if (_Default == null)
                {
                    _Default = new SvgRendererStore();
                }
                return _Default;
            }
        }
        #endregion
        
        #region ConfiguredRenderer
        /// <summary>
        /// Resolves the renderer again on each read, so a change in registered extensions shows up
        /// on the next access. Failures are thrown, not returned.
        /// </summary>
        public static ISvgRenderer ConfiguredRenderer
        {
            get { return GetConfiguredRenderer(); }
        }

        private static ISvgRenderer GetConfiguredRenderer()
        {
            ISvgRenderer svgRenderer;
            Exception err;
            if (!TryGetConfiguredRenderer(out err, out svgRenderer))
            {
                throw err;
            }
            return svgRenderer;
        }
        #endregion
        
        public SvgRendererStore()
        {
        }
    }
}
