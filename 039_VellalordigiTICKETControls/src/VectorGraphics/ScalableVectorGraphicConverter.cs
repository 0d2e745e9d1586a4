/*
 * Reads and writes ScalableVectorGraphic objects through the IFormatter interface, and renders raw
 * SVG streams to bitmaps. Deserialize and Serialize check their arguments, then pass the work to
 * private helpers that use ScalableVectorGraphic.FromStream and the graph's Document.Write.
 * Convert does not touch the formatter properties; it opens the stream as an SvgDocument and draws
 * it at the requested pixel size.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using Vellalor.digiTICKET.Utilities.Annotations;
using Svg;

namespace Vellalor.digiTICKET.Controls.VectorGraphics
{
    public class ScalableVectorGraphicConverter : IFormatter
    {
        private SerializationBinder _binder;
        private StreamingContext _serializationContext;
        private ISurrogateSelector _surrogateSelector;

        public SerializationBinder Binder
        {
            get { return _binder; }
            set { _binder = value; }
        }

        public StreamingContext Context
        {
            get { return _serializationContext; }
            set { _serializationContext = value; }
        }

        public ISurrogateSelector SurrogateSelector
        {
            get { return _surrogateSelector; }
            set { _surrogateSelector = value; }
        }

        public object Deserialize([NotNull] Stream serializationStream)
        {
            if (serializationStream == null)
            {
                throw new ArgumentNullException("serializationStream");
            }

            return DeserializeSvgImage(serializationStream);
        }

        public void Serialize([NotNull] Stream serializationStream, [NotNull] object graph)
        {
            if (serializationStream == null)
            {
                throw new ArgumentNullException("serializationStream");
            }

            if (graph == null)
            {
                throw new ArgumentNullException("graph");
            }

            // Only ScalableVectorGraphic instances or subclasses can be written. Any other object
            // type raises an ArgumentException that names the graph parameter.
            var svgGraph = graph as ScalableVectorGraphic;
            if (svgGraph == null)
            {
                throw new ArgumentException("Value must be a SVG image", "graph");
            }

            SerializeSvgImage(serializationStream, svgGraph);
        }

        private static ScalableVectorGraphic DeserializeSvgImage([NotNull] Stream serializationStream)
        {
            // The helper repeats the null check so that it keeps its own precondition, even though
            // Deserialize already enforces it.
            if (serializationStream == null)
            {
                throw new ArgumentNullException("serializationStream");
            }

            return ScalableVectorGraphic.FromStream(serializationStream);
        }

        /// <summary>
        /// Convert is static and keeps no state. For example, a Size of 32 by 16 gives a 32 by 16
        /// raster image of the whole document.
        /// </summary>
        public static Image Convert([NotNull] Stream stream, Size imageSize)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            var svgDocument = SvgDocument.Open<SvgDocument>(stream);
            return svgDocument.Draw(imageSize.Width, imageSize.Height);
        }

        private static void SerializeSvgImage([NotNull] Stream serializationStream, [NotNull] ScalableVectorGraphic graph)
        {
            if (serializationStream == null)
            {
                throw new ArgumentNullException("serializationStream");
            }

            if (graph == null)
            {
                throw new ArgumentNullException("graph");
            }

            // Writes the markup of the graph's underlying Svg document into the caller's stream.
            graph.Document.Write(serializationStream, false);
        }
    }
}
