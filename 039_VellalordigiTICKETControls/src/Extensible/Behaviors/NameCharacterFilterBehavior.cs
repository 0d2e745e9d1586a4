/*
 * Filters characters for a control, allowing whatever the letters filter allows plus the hyphen
 * and the apostrophe.
 */
using System;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
	public class NameCharacterFilterBehavior<TComponent> : LettersCharacterFilterBehavior<TComponent>
		where TComponent : Control, System.ServiceModel.IExtensibleObject<TComponent>
	{
		#region Methods

		#region IsCharacterAllowed

		protected override Boolean IsCharacterAllowed(Char value)
		{
			// The base check runs first; '-' and '\'' are accepted even when the letters filter
			// rejects them.
			return  base.IsCharacterAllowed(value) || value == '-' || value == '\'';
		}

		#endregion

		#endregion
	}
}
