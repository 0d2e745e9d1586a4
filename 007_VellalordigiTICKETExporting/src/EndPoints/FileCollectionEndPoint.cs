/*
 * An endpoint that takes a path and a collection of data items, and hands each item in order to
 * FileEndPoint.SendDataInfo with that same path.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Exporting.ConnectionsBase.EndPoints;
using Vellalor.digiTICKET.Transformers;

namespace Vellalor.digiTICKET.Exporting.EndPoints
{
    public class FileCollectionEndPoint : EndPoint<string, IEnumerable<IDataInfo>>
    {
        //
        // Overrides
        //

        public override void Send(string path, IEnumerable<IDataInfo> dataCollection)
        {
            // An empty path is rejected just like null. Both arguments are checked before any item
            // is sent.
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path");
            if (dataCollection == null)
                throw new ArgumentNullException("dataCollection");

            foreach (var dataInfoSeed in dataCollection)
                FileEndPoint.SendDataInfo(path, dataInfoSeed);
        }

        /// <summary>
        /// A single shared instance, created when the class is first used.
        /// </summary>
        private static FileCollectionEndPoint _Default = new FileCollectionEndPoint();
        public static FileCollectionEndPoint Default
        {
            get { return _Default; }
        }
    }
}
