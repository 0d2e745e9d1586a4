/*
 * An endpoint whose target directory is fixed when it is built. It sends each item of a collection
 * to FileEndPoint.SendDataInfo with that directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using Vellalor.digiTICKET.Exporting.ConnectionsBase.EndPoints;
using Vellalor.digiTICKET.Transformers;

namespace Vellalor.digiTICKET.Exporting.EndPoints
{
    public class FileCollectionEndPointWithPath : EndPoint<IEnumerable<IDataInfo>>
    {
        private string _Path;

        public FileCollectionEndPointWithPath(string path)
        {
            // The directory must already exist when the endpoint is constructed, so a bad path
            // fails here rather than on each Send. It is not checked again later.
            if (Directory.Exists(path))
            {
                _Path = path;
            }
            else
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, "Invalid Path: {0}", path));
            }
        }

        public override void Send(IEnumerable<IDataInfo> dataCollection)
        {
            foreach (var info in dataCollection)
            {
                FileEndPoint.SendDataInfo(_Path, info);
            }
        }
    }
}
