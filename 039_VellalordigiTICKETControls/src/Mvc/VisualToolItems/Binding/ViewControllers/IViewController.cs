/*
 * Adapter over a concrete UI element that binding code drives one property at a time. Its
 * properties share names with those on IVisualToolItem. ISynchronizeInvoke lets callers move
 * updates onto the thread that owns the element.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers
{
	internal interface IViewController : ISynchronizeInvoke
	{
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		ContentAlignment Alignment { get; set; }

		bool Enabled { get; set; }
		object Image { get; set; }

		bool IsAlive { get; }

		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		InteractionStatuses Statuses { get; set; }

		string Text { get; set; }
		string ToolTipText { get; set; }
		bool Visible { get; set; }
		int Width { get; set; }
	}
}
