using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using Vellalor.Activity.Repositories;
using Vellalor.Activity.Utils;

namespace Vellalor.Activity.OuputFormatter
{
    /// <summary>
    /// Writes the job's output items as one JSON object (repository key: value), stored as a
    /// serialized string so that Serialization.Deserialize gives the JSON text back.
    /// </summary>
    public class DefaultOuputFormatter : IOutputFormatter
    {
        public Stream Format(KeyValuePair<string, RepositoryItem>[] values)
        {
            var json = new JavaScriptSerializer().Serialize(values.ToDictionary(x => x.Key, x => x.Value.Value));
            return new MemoryStream(Serialization.Serialize(json));
        }
    }
}
