using System;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements
{
	/// <summary>
	/// A trigger of an input element: names a module method, written "%Name%", that the element's
	/// controller runs (IInputElementsController.InvokeTrigger) when the element's value changes
	/// or, for a button, when it is clicked.
	/// </summary>
	public sealed class Trigger : IXmlConvertible
	{
		private const string METHOD = "Method";

		public string Method { get; set; }

		/// <summary>
		/// The element the trigger belongs to; set by the element when it reads its triggers.
		/// </summary>
		internal IInputElement Element { get; set; }

		/// <summary>
		/// Runs the named method on the controller of the element's page and returns its result.
		/// A name without the percent signs is taken as it stands.
		/// </summary>
		public string Evaluate(string oldValue, string newValue)
		{
			var controller = Element != null && Element.Page != null ? Element.Page.Controller : null;
			if (controller == null)
			{
				throw new InvalidOperationException("Trigger is not attached to a page controller");
			}

			string method;
			if (!CustomMethodParser.TryParse(Method, out method))
			{
				method = Method;
			}

			return controller.InvokeTrigger(method, oldValue, newValue ?? string.Empty);
		}

		void IXmlConvertible.ReadXml(XmlReader reader)
		{
			reader.ReadXml(x =>
			{
				if (x.Name != METHOD)
				{
					throw x.CreateUnexpectedElementException();
				}
				Method = x.ReadElementContentAsString();
			});
		}

		void IXmlConvertible.WriteXml(XmlWriter writer)
		{
			writer.AddItem(METHOD, Method);
		}
	}
}
