/*
 * Validation rule whose validity and message come from delegates passed to the static Create
 * methods. With only a message delegate, a value is valid when that delegate returns null or an
 * empty string. With a predicate, the predicate alone decides validity and the message delegate
 * only supplies the text. XML reading and writing are not supported.
 */
using System;
using System.Xml;
using Vellalor.digiTICKET.UserInterface.ValidationRules;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.ValidationRules
{
	[AttributeUsage(AttributeTargets.Property)]
	public class DynamicValidationRule : DynamicFormatValidationRule
	{
		private readonly Func<object,bool> _IsValidPredicate;
		private readonly Func<object,string> _GetErrorMessageDelegate;

		private DynamicValidationRule(Func<object,bool> isValidPredicate,Func<object,string> getErrorMessageDelegate)
		{
			// The message delegate is required; the predicate may be null.
			if(getErrorMessageDelegate == null)
				throw new ArgumentNullException("getErrorMessageDelegate");
			
			_IsValidPredicate = isValidPredicate;
			_GetErrorMessageDelegate = getErrorMessageDelegate;
		}

		protected override bool GetIsValid(object value)
		{
			// Without a predicate the message delegate runs here and again in GetErrorMessage, so
			// it is called twice for each invalid value reported.
			return _IsValidPredicate != null ? _IsValidPredicate(value) : string.IsNullOrEmpty(_GetErrorMessageDelegate(value));
		}

		protected override void WriteXml(XmlWriter writer)
		{
			throw new NotSupportedException();
		}

		protected override void SetValueFromXml(XmlReader reader)
		{
			throw new NotSupportedException();
		}

		protected override string GetErrorMessage(object value)
		{
			return _GetErrorMessageDelegate(value);
		}

		public static IValidationRule Create(Func<object,bool> isValidPredicate,Func<object,string> getErrorMessageDelegate)
		{
			return new DynamicValidationRule(isValidPredicate,getErrorMessageDelegate);
		}

		public static IValidationRule Create(Func<object,string> getErrorMessageDelegate)
		{
			return new DynamicValidationRule(null,getErrorMessageDelegate);
		}
	}
}
