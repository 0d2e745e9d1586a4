/*
 * Holds an ordered list of SVG drawing commands and acts as a single command itself. The list is a
 * ChildList built with this collection as its owner, and all list and collection members pass
 * straight through to it. Read turns XML elements into typed commands by tag name and appends
 * them. Write emits the children in list order. Scale is kept only at the root: nested collections
 * read it from and write it to their Parent.
 */
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace Vellalor.digiTICKET.Printing.SvgCommands
{
    public class SvgCommandCollection : SvgCommandBase, ISvgCommandCollection
    {
        /// <summary>
        /// Element names that ReadCommand maps to command types; "symbol" maps to SvgBarcode.
        /// </summary>
        private const string IMAGE = "image";
        private const string LINE = "line";
        private const string RECT = "rect";
        private const string SVG = "svg";
        private const string SYMBOL = "symbol";
        private const string TEXT = "text";

        /// <summary>
        /// Backing list for every collection member, created in each base constructor with this
        /// collection passed as its owner.
        /// </summary>
        private IList<ISvgCommand> _InternalCollection;
        /// <summary>
        /// Used only while Parent is null; otherwise Scale goes to the parent chain.
        /// </summary>
        private SizeF _Scale = new SizeF(1F, 1F);

        public SvgCommandCollection()
            : base()
        {
            _InternalCollection = new ChildList<ISvgCommandCollection, ISvgCommand>(this as ISvgCommandCollection);
        }

        public SvgCommandCollection(PointF location, SizeF size)
            : base(location, size)
        {
            _InternalCollection = new ChildList<ISvgCommandCollection, ISvgCommand>(this as ISvgCommandCollection);
        }

        public SvgCommandCollection(IEnumerable<ISvgCommand> commands)
            : this()
        {
            AddRange(commands);
        }

        public SvgCommandCollection(PointF location, SizeF size, IEnumerable<ISvgCommand> commands)
            : this(location, size)
        {
            AddRange(commands);
        }

        /// <summary>
        /// Each collection's children are added one by one, so the result is a single flat list
        /// rather than a list of collections.
        /// </summary>
        public SvgCommandCollection(IEnumerable<ISvgCommandCollection> commandCollections)
            : this()
        {
            foreach (ISvgCommandCollection commandCollection in commandCollections)
            {
                AddRange(commandCollection);
            }
        }

        public SvgCommandCollection(PointF location, SizeF size, IEnumerable<ISvgCommandCollection> commandCollections)
            : this(location, size)
        {
            foreach (ISvgCommandCollection commandCollection in commandCollections)
            {
                AddRange(commandCollection);
            }
        }

        public int Count
        {
            get
            {
                return _InternalCollection.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return _InternalCollection.IsReadOnly;
            }
        }

        public void Add(ISvgCommand item)
        {
            _InternalCollection.Add(item);
        }

        public void Clear()
        {
            _InternalCollection.Clear();
        }

        public bool Contains(ISvgCommand item)
        {
            return _InternalCollection.Contains(item);
        }

        public void CopyTo(ISvgCommand[] array, int arrayIndex)
        {
            _InternalCollection.CopyTo(array, arrayIndex);
        }

        public bool Remove(ISvgCommand item)
        {
            return _InternalCollection.Remove(item);
        }

        #region IEnumerable<ISvgCommand> Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<ISvgCommand> GetEnumerator()
        {
            return _InternalCollection.GetEnumerator();
        }

        #endregion IEnumerable<ISvgCommand> Members

        #region IList<ISvgCommand> Members

        public ISvgCommand this[int index]
        {
            get
            {
                return _InternalCollection[index];
            }
            set
            {
                _InternalCollection[index] = value;
            }
        }

        public int IndexOf(ISvgCommand item)
        {
            return _InternalCollection.IndexOf(item);
        }

        public void Insert(int index, ISvgCommand item)
        {
            _InternalCollection.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            _InternalCollection.RemoveAt(index);
        }

        #endregion IList<ISvgCommand> Members

        #region ISvgCommandCollection methods

        public override ISvgCommand Clone()
        {
            // Uses the parameterless constructor; location, size and other base state come from
            // base.CopyToClone inside CopyToClone.
            SvgCommandCollection ret = new SvgCommandCollection();
            CopyToClone(ret);
            return ret;
        }

        /// <summary>
        /// Keeps reading until reader.Read returns false at the end of the input. Every element
        /// found becomes a new child; ReadCommand lets that child read on from the reader, and an
        /// unknown element name throws NotSupportedException.
        /// </summary>
        public override void Read(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    Add(ReadCommand(reader));
                }
            }
        }

        /// <summary>
        /// Writes no wrapping element of its own, only each child's output in list order.
        /// </summary>
        public override void Write(XmlWriter writer)
        {
            foreach (ISvgCommand command in this)
            {
                command.Write(writer);
            }
        }

        [XmlIgnore]
        public SizeF Scale
        {
            get
            {
                // A nested collection walks up Parent until it reaches the root, so every
                // collection in one tree reports the same scale.
                return Parent != null ? Parent.Scale : _Scale; 
            }
            set
            {
                if (Parent != null)
                {
                    Parent.Scale = value;
                }
                else
                {
                    // Validation runs only when the value changes, so assigning the current value
                    // never throws. SizeF.Empty (0,0) and negative sizes are rejected, but (0,2)
                    // is accepted because it is neither Empty nor negative.
                    if (_Scale != value)
                    {
                        if (value == SizeF.Empty || value.Width < 0F || value.Height < 0F)
                        {
                            throw new ArgumentOutOfRangeException("value", "Invalid scale");
                        }
                        _Scale = value;
                    }
                }
            }
        }

        #endregion ISvgCommandCollection methods

        public void AddRange(IEnumerable<ISvgCommand> commands)
        {
            foreach (ISvgCommand command in commands)
            {
                Add(command);
            }
        }

        protected void CopyToClone(SvgCommandCollection commands)
        {
            // The clone's own scale is reset to (1,1) rather than copied, because Scale normally
            // comes from the Parent chain.
            commands._Scale = new SizeF(1F, 1F);
            foreach (ISvgCommand command in this)
            {
                // Each child is cloned as well, so changing the copy's commands leaves this
                // collection unchanged.
                commands.Add(command.Clone());
            }
            // Base state is copied after the children have been added.
            base.CopyToClone(commands);
        }

        /// <summary>
        /// The reader must be positioned on an element. The name selects the command type, and that
        /// new command then reads its own content from the same reader.
        /// </summary>
        private static ISvgCommand ReadCommand(XmlReader reader)
        {
            ISvgCommand ret;
            switch (reader.Name)
            {
                case IMAGE:
                    ret = new SvgImage();
                    break;

                case LINE:
                    ret = new SvgLine();
                    break;

                case RECT:
                    ret = new SvgRectangle();
                    break;

                case SVG:
                    ret = new SvgPage();
                    break;

                case SYMBOL:
                    ret = new SvgBarcode();
                    break;

                case TEXT:
                    ret = new SvgText();
                    break;

                default:
                    throw new NotSupportedException();
            }
            ret.Read(reader);
            return ret;
        }
    }
}
