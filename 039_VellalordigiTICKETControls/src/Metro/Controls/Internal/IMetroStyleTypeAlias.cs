using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

	/// <summary>A Metro-style Windows Forms Control that allows the setting of a static TypeAlias to allow inheriting SASS styles</summary>
	/// <remarks>This is only used where SASS necessitates a dynamic type lookup for object recursion</remarks>
	internal interface IMetroStyleTypeAlias
	{
		/// <inheritdoc cref="MetroClasses.StandardRenderableControl.StyleTypeAlias"/>
		Type StyleTypeAlias { get; }
	}
}
