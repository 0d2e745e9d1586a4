/*
 * Validation rule that accepts a value when its ToString() text matches a regular expression built
 * from Pattern and Options, and that stores both as XML elements named Pattern and Options.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
	[AttributeUsage(AttributeTargets.Property)]
	public class RegExRule : StaticFormatValidationRule
	{
		private const string OPTIONS = "Options";
		private const string PATTERN = "Pattern";

		private Regex _RegEx;

		/// <summary>
		/// RegEx Pattern used for validation
		/// </summary>
		protected string Pattern { get; set; }

		/// <summary>
		/// <see cref="RegexOptions"/> use to control match opperation behavior. 
		/// Hint: Use <see cref="RegexOptions.IgnorePatternWhitespace"/> and # Xml Comments to document your RegEx expression.
		/// </summary>
		protected RegexOptions Options { get; set; }

		private Regex RegEx
		{
			get
			{
				// Built once on first use, so changes to Pattern or Options after the first
				// validation do not affect matching.
				if(_RegEx == null)
					_RegEx = new Regex(Pattern,Options);

				return _RegEx;
			}
		}

		protected RegExRule(string defaultErrorFormat) : base(defaultErrorFormat)
		{
		}

		protected override bool GetIsValid(object value)
		{
			// A null value throws NullReferenceException here; matching is against the string
			// form, not the typed value.
			return RegEx.IsMatch(value.ToString());
		}

		protected override void WriteXml(XmlWriter writer)
		{
			writer.AddItem(PATTERN,Pattern);
			writer.AddItem(OPTIONS,Options);
		}

		protected override void SetValueFromXml(XmlReader reader)
		{
			switch(reader.Name)
			{
				case PATTERN:
					Pattern = reader.ReadElementContentAsString();
					break;
				case OPTIONS:
					Options = reader.ReadElementContentAsEnum<RegexOptions>();
					break;
				default:
					// Any other element name is rejected with the exception the reader builds.
					throw reader.CreateUnexpectedElementException();
			}
		}
	}
}
