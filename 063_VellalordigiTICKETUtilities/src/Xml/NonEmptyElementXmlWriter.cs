/*
 * Each start element pushes a flag on _Written that tells whether the start tag reached the inner
 * writer. While SuppressEmpty is on, the tag is queued in _Pending instead. A call that writes
 * content or an attribute first flushes all queued tags in order and marks their flags true. An
 * end call pops the flag, and either drops the queued tag or forwards the end to the inner writer.
 * Document-level calls and Flush pass straight through without flushing.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Vellalor.digiTICKET.Utilities.Xml
{
	/// <summary>
	/// Wraps an XmlWriter; while SuppressEmpty is set, an element that gets no attribute and no
	/// content is left out. Start tags are held back until something is written inside them.
	/// </summary>
	public class NonEmptyElementXmlWriter : XmlWriter
	{
		private readonly XmlWriter _Inner;
		/// <summary>
		/// The false flags on _Written are always the topmost ones and match the _Pending entries
		/// one for one, outermost first. EndPending depends on this when it removes the last entry.
		/// </summary>
		private readonly List<Tuple<string, string, string>> _Pending = new List<Tuple<string, string, string>>();
		private readonly Stack<bool> _Written = new Stack<bool>();

		/// <summary>
		/// Set only by the two-argument constructor.
		/// </summary>
		private readonly bool _OwnsInner;

		/// <summary>
		/// Wraps a caller's writer, which stays open when this one is disposed.
		/// </summary>
		public NonEmptyElementXmlWriter(XmlWriter inner)
		{
			if (inner == null)
				throw new ArgumentNullException("inner");
			_Inner = inner;
		}

		/// <summary>
		/// Takes over a writer made for it, disposing it with this one.
		/// </summary>
		public NonEmptyElementXmlWriter(XmlWriter inner, bool suppressEmpty) : this(inner)
		{
			SuppressEmpty = suppressEmpty;
			_OwnsInner = true;
		}

		public bool SuppressEmpty { get; set; }

		public override WriteState WriteState { get { return _Inner.WriteState; } }

		public override void WriteStartElement(string prefix, string localName, string ns)
		{
			if (!SuppressEmpty)
			{
				FlushPending();
				_Inner.WriteStartElement(prefix, localName, ns);
				_Written.Push(true);
				return;
			}
			// With <a><b/></a> and nothing inside, a and b are both queued, both end calls pop
			// false and remove them, and nothing is written.
			_Pending.Add(Tuple.Create(prefix, localName, ns));
			_Written.Push(false);
		}

		public override void WriteEndElement()
		{
			if (!EndPending())
				_Inner.WriteEndElement();
		}

		public override void WriteFullEndElement()
		{
			if (!EndPending())
				_Inner.WriteFullEndElement();
		}

		/// <summary>
		/// Drops a held-back (empty) element; false when the element was written.
		/// </summary>
		private bool EndPending()
		{
			// An end call with no open element makes Pop throw InvalidOperationException.
			if (_Written.Pop())
				return false;
			_Pending.RemoveAt(_Pending.Count - 1);
			return true;
		}

		private void FlushPending()
		{
			if (_Pending.Count == 0)
				return;
			// The count of the stack is kept and every flag becomes true. A stack of true, false,
			// false (bottom to top) becomes true, true, true.
			var written = _Written.ToArray();
			foreach (var element in _Pending)
				_Inner.WriteStartElement(element.Item1, element.Item2, element.Item3);
			_Pending.Clear();
			_Written.Clear();
			for (var i = written.Length - 1; i >= 0; i--)
				_Written.Push(true);
		}

		/// <summary>
		/// An attribute flushes the queued tags, so an element with only an attribute is kept.
		/// </summary>
		public override void WriteStartAttribute(string prefix, string localName, string ns) { FlushPending(); _Inner.WriteStartAttribute(prefix, localName, ns); }
		public override void WriteEndAttribute() { _Inner.WriteEndAttribute(); }
		/// <summary>
		/// Null or empty text counts as no content, so an element given only "" is still dropped.
		/// </summary>
		public override void WriteString(string text) { if (!string.IsNullOrEmpty(text)) { FlushPending(); _Inner.WriteString(text); } }
		public override void WriteCData(string text) { FlushPending(); _Inner.WriteCData(text); }
		public override void WriteComment(string text) { FlushPending(); _Inner.WriteComment(text); }
		public override void WriteProcessingInstruction(string name, string text) { FlushPending(); _Inner.WriteProcessingInstruction(name, text); }
		public override void WriteEntityRef(string name) { FlushPending(); _Inner.WriteEntityRef(name); }
		public override void WriteCharEntity(char ch) { FlushPending(); _Inner.WriteCharEntity(ch); }
		public override void WriteWhitespace(string ws) { _Inner.WriteWhitespace(ws); }
		public override void WriteSurrogateCharEntity(char lowChar, char highChar) { FlushPending(); _Inner.WriteSurrogateCharEntity(lowChar, highChar); }
		public override void WriteChars(char[] buffer, int index, int count) { if (count > 0) { FlushPending(); _Inner.WriteChars(buffer, index, count); } }
		public override void WriteRaw(char[] buffer, int index, int count) { if (count > 0) { FlushPending(); _Inner.WriteRaw(buffer, index, count); } }
		public override void WriteRaw(string data) { if (!string.IsNullOrEmpty(data)) { FlushPending(); _Inner.WriteRaw(data); } }
		public override void WriteBase64(byte[] buffer, int index, int count) { if (count > 0) { FlushPending(); _Inner.WriteBase64(buffer, index, count); } }
		public override void WriteStartDocument() { _Inner.WriteStartDocument(); }
		public override void WriteStartDocument(bool standalone) { _Inner.WriteStartDocument(standalone); }
		public override void WriteEndDocument() { _Inner.WriteEndDocument(); }
		public override void WriteDocType(string name, string pubid, string sysid, string subset) { _Inner.WriteDocType(name, pubid, sysid, subset); }
		public override void Flush() { _Inner.Flush(); }
		public override string LookupPrefix(string ns) { return _Inner.LookupPrefix(ns); }

		protected override void Dispose(bool disposing)
		{
			// An inner writer this one owns is disposed; a caller's writer is only flushed and
			// stays open.
			if (disposing && _OwnsInner)
				_Inner.Dispose();
			else if (disposing)
				_Inner.Flush();
			base.Dispose(disposing);
		}
	}
}
