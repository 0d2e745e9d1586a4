/*
 * Base for XML item sources whose items are fixed by the subclass constructor; Items returns them
 * unchanged.
 */
namespace Vellalor.digiTICKET.UserInterface.Layouts.Utils
{
	using Vellalor.digiTICKET.Utilities.Xml;

	using System;
	using System.Collections;
	using System.Diagnostics.Contracts;
	using System.Xml;

	public abstract class XmlPreDefinedItemsSource : XmlItemsSource
	{
		#region Fields

		private IEnumerable _Items;

		#endregion

		#region Properties

		protected override IEnumerable Items
		{
			get
			{
				return _Items;
			}
		}

		#endregion

		#region Constructors

		protected XmlPreDefinedItemsSource(IEnumerable items)
		{
			_Items = items;
		}

		#endregion

		#region Methods

		public override void ReadXml(XmlReader reader)
		{
			// Any callback that ReadXml invokes throws NotSupportedException.
			reader.ReadXml(SetValueFromXml);
		}

		private void SetValueFromXml(XmlReader reader)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
