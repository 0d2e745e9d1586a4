/*
 * Joins the attached-object contract with IXmlConvertable and exposes the Type of object a
 * behavior associates with.
 */
using System;
using System.Windows;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Xml;
namespace Vellalor.digiTICKET.Utilities.Behaviors
{
	public interface IBehavior : IAttachedObject, IXmlConvertable
	{
		Type AssociatedType { get; }
	}
}
