/*
 * Holds a tree's level descriptors in a mutable list, with an encryption flag and a file, and
 * offers the levels read-only through ITreeDescriptor.
 */
using System.Collections.Generic;
using System.IO;

using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.TreeNodes
{
    internal class TreeDescriptor
        : ITreeDescriptor
    {
        public IList<ITreeNodeLevelDescriptor> Levels { get; private set; }

        public TreeDescriptor()
        {
            this.Levels = new List<ITreeNodeLevelDescriptor>();
        }

        public bool ContentIsEncrypted { get; set; }
        public FileInfo File { get; set; }
        /// <summary>
        /// Interface callers get the levels only through AsReadOnlyList, while code holding this
        /// class can still change the list.
        /// </summary>
        IReadOnlyList<ITreeNodeLevelDescriptor> ITreeDescriptor.Levels { get { return this.Levels.AsReadOnlyList(); } }
    }
}
