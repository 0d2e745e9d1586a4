/*
 * Internal contract that turns an array of repository key and item pairs into a stream.
 */
using Vellalor.Activity.Repositories;
using System.Collections.Generic;
using System.IO;

namespace Vellalor.Activity.OuputFormatter
{
    interface IOutputFormatter
    {
        Stream Format(KeyValuePair<string, RepositoryItem>[] values);
    }
}
