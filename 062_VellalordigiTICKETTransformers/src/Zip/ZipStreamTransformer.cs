/*
 * Builds a zip archive from a flat sequence of data items and writes it to a stream, returning how
 * many bytes were written. Each item's content is copied through a temporary stream and added as
 * an entry named by the item's Name. DirectoryDataInfo gets no special handling here. The
 * one-argument Transform returns a new temporary stream rewound to its start, which the caller
 * then owns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Transformers.Zip
{
    public class ZipStreamTransformer : ITransformer<IEnumerable<IDataInfo>, Stream, long>
    {
        public long Transform(IEnumerable<IDataInfo> dataInfos, Stream stream)
        {
            return Zip(dataInfos, stream);
        }

        public Stream Transform(IEnumerable<IDataInfo> dataInfos)
        {
            // If zipping fails, the stream is disposed before the exception is rethrown, so only a
            // successful result leaves the method.
            var retVal = new TemporaryStreamProvider().GetItem();

            try
            {
                Zip(dataInfos, retVal);
                retVal.Seek(0, SeekOrigin.Begin);
            }
            catch
            {
                retVal.Dispose();
                throw;
            }

            return retVal;
        }

        public static long Zip(IEnumerable<IDataInfo> dataInfos, Stream stream)
        {
            if (dataInfos == null)
            {
                throw new ArgumentNullException("dataInfos");
            }
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // The result is how far the position moved. For example, writing into a stream at
            // position 50 that ends at position 350 returns 300. The stream must expose Position.
            long startPosition = stream.Position;

            using (var zip = new ZipFile())
            {
                foreach (IDataInfo value in dataInfos)
                {
                    using (
                        Stream contentStream =
                            new TemporaryStreamProvider().GetItem())
                    {
                        value.ReadAll(contentStream);
                        contentStream.Seek(0, SeekOrigin.Begin);

                        zip.AddEntry(value.Name, contentStream.ToByteArray());
                    }
                }

                // The archive is written only after every item has been added, so a failure while
                // reading items writes nothing to the stream.
                zip.Save(stream);
            }

            return stream.Position - startPosition;
        }
    }
}
