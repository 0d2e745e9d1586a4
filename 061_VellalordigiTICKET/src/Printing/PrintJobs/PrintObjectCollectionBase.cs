/*
 * Provides a print object that is also a list of child print objects. The list operations forward
 * to an inner ChildCollection, which receives the collection itself as owner. The three-parameter
 * class also lets the collection be a child of a parent by forwarding SetParent to the base.
 * Cloning, descendant walks and XML reading and writing extend the base behaviour with the child
 * items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Utilities.Xml.Serialization;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
	public abstract class PrintObjectCollectionBase<TParent, TSelf, TChild>:
		PrintObjectCollectionBase<TSelf, TChild>, IChildOf<TParent>
			where TParent: PrintObjectBase
			where TSelf: PrintObjectBase, IChildOf<TParent>, IList<TChild>
			where TChild: PrintObjectBase, IChildOf<TSelf>
	{
		// Constructors
		protected PrintObjectCollectionBase()
		{
		}
		protected PrintObjectCollectionBase(IEnumerable<TChild> items): base(items)
		{
		}
		
		// Public Methods
		void IChildOf<TParent>.SetParent(TParent parent)
		{
			// The explicit interface member routes the typed parent to the base class's SetParent.
			base.SetParent(parent);
		}
	}
	public abstract class PrintObjectCollectionBase<TSelf, TChild>: PrintObjectBase, IList<TChild>
		where TSelf: PrintObjectBase, IList<TChild>
		where TChild: PrintObjectBase, IChildOf<TSelf>
	{
		// Constant Fields
		private const String ITEMS = "Items";

		// Internal Fields
		private IList<TChild> _InternalCollection;
		
		// Constructors
		protected PrintObjectCollectionBase()
		{
			// Casting through Object is needed because C# won't cast this straight to a type
			// parameter; it throws InvalidCastException unless the concrete class is TSelf.
			_InternalCollection = new ChildCollection<TSelf, TChild>((TSelf)(Object)this);
		}
		protected PrintObjectCollectionBase([NotNull]IEnumerable<TChild> items): this()
		{
			if(items == null) throw new ArgumentNullException("items");
			
			// Each item goes through Add, so the inner ChildCollection handles every one exactly
			// as later additions.
			foreach(TChild item in items)
				Add(item);
		}
		
		// Public Methods
		public void Add(TChild item)
		{
			_InternalCollection.Add(item);
		}
		public void Clear()
		{
			_InternalCollection.Clear();
		}
		public Boolean Contains(TChild item)
		{
			return _InternalCollection.Contains(item);
		}
		public void CopyTo(TChild[] array, Int32 arrayIndex)
		{
			_InternalCollection.CopyTo(array, arrayIndex);
		}
		public Boolean Remove(TChild item)
		{
			return _InternalCollection.Remove(item);
		}
		public Int32 Count
		{
			get { return _InternalCollection.Count; }
		}
		public Boolean IsReadOnly
		{
			get { return _InternalCollection.IsReadOnly; }
		}
		public Int32 IndexOf(TChild item)
		{
			return _InternalCollection.IndexOf(item);
		}
		public void Insert(Int32 index, TChild item)
		{
			_InternalCollection.Insert(index, item);
		}
		public void RemoveAt(Int32 index)
		{
			_InternalCollection.RemoveAt(index);
		}
		public TChild this[Int32 index]
		{
			get { return _InternalCollection[index]; }
			set { _InternalCollection[index] = value; }
		}
		public IEnumerator<TChild> GetEnumerator()
		{
			return _InternalCollection.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		internal abstract IEnumerable<ISvgPage> CreateSvg(Stream dataObjectStream, RectangleF bounds);
		public override IEnumerable<PrintObjectBase> GetDescendants()
		{
			foreach(TChild child in this)
			{
				// The walk is depth-first pre-order: with children A (holding A1) and B, it yields
				// A, A1, B.
				yield return child;
				foreach(PrintObjectBase printObject in child.GetDescendants())
				{
					yield return printObject;
				}
			}
		}
		
		// Protected Methods
		protected virtual void CopyToClone(TSelf value)
		{
			// Copy the items
			foreach(TChild item in this)
			{
				// Each child is cloned rather than shared, so the clone owns separate child
				// objects added through its own Add.
				value.Add((TChild)item.Clone());
			}
			
			// The base data is copied after the children.
			base.CopyToClone(value);
		}
		protected override void WriteXml(System.Xml.XmlWriter writer)
		{
			if(writer == null) throw new ArgumentNullException("writer");
			
			// Write the main data
			base.WriteXml(writer);
			
			// Write the child collection
			writer.AddItem(ITEMS, this);
		}
		protected override void SetValueFromXml(System.Xml.XmlReader reader)
		{
			if(reader == null) throw new ArgumentNullException("reader");
			
			// Look for items
			switch (reader.Name)
			{
				// Add items
				case ITEMS:
					// Clearing first makes the read items replace the current contents instead of
					// appending to them.
					Clear();
					foreach(TChild item in reader.ReadElementContentAsEnumerable<TChild>())
					{
						Add(item);
					}
					break;
				
				default:
					// Elements other than Items fall through to the base reader, which handles the
					// shared print object data.
					base.SetValueFromXml(reader);
					break;
			}
		}
	}
}
