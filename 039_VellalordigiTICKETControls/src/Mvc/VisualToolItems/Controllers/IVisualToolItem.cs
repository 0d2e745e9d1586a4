/*
 * Toolkit-neutral model of one tool entry that sits in a tree of items and accepts extensions.
 * Each of its eight settable properties has a matching Changed event. A view adapter with the same
 * properties can therefore be kept in step with the model.
 */
using System;
using System.Drawing;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections.Trees;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers
{
	public interface IVisualToolItem : ITreeNode<IVisualToolItem>, System.ServiceModel.IExtensibleObject<IVisualToolItem>

	{
		event EventHandler AlignmentChanged;
		event EventHandler EnabledChanged;
		event EventHandler ImageChanged;
		event EventHandler StatusesChanged;
		event EventHandler TextChanged;
		event EventHandler ToolTipTextChanged;
		event EventHandler VisibleChanged;
		event EventHandler WidthChanged;

		ContentAlignment Alignment { get; set; }
		bool Enabled { get; set; }
		object Image { get; set; }
		InteractionStatuses Statuses { get; set; }
		string Text { get; set; }
		string ToolTipText { get; set; }
		bool Visible { get; set; }
		int Width { get; set; }
	}
}
