/*
 * Joins the scrollable, container, non-client and text contracts with Form's own window
 * properties, so a themed form can be handled through one interface. These properties cover
 * default buttons, MDI, ownership, opacity, placement and window state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	/// <summary>Contract for a themed form; restates the Form members the implementation forwards.</summary>
	internal interface IMetroForm : IMetroScrollableControl, IMetroContainerControl, IMetroNcComponent, IMetroText
	{
		IButtonControl AcceptButton { get; set; }
		Form ActiveMdiChild { get; }
		bool AllowTransparency { get; set; }
		AutoSizeMode AutoSizeMode { get; set; }
		IButtonControl CancelButton { get; set; }
		bool ControlBox { get; set; }
		bool DisplayText { get; set; }
		Rectangle DesktopBounds { get; set; }
		Point DesktopLocation { get; set; }
		bool HelpButton { get; set; }
		Icon Icon { get; set; }
		bool IsMdiChild { get; }
		bool IsMdiContainer { get; set; }
		bool IsRestrictedWindow { get; }
		bool KeyPreview { get; set; }
		MenuStrip MainMenuStrip { get; set; }
		bool MaximizeBox { get; set; }
		Form[] MdiChildren { get; }
		Form MdiParent { get; set; }
		MainMenu Menu { get; set; }
		MainMenu MergedMenu { get; }
		bool MinimizeBox { get; set; }
		bool Modal { get; }
		/// <summary>
		/// Opacity ranges from 0.0, which is fully transparent, to 1.0, which is opaque.
		/// </summary>
		double Opacity { get; set; }
		Form[] OwnedForms { get; }
		Form Owner { get; set; }
		Rectangle RestoreBounds { get; }
		bool ShowIcon { get; set; }
		bool ShowInTaskbar { get; set; }
		SizeGripStyle SizeGripStyle { get; set; }
		/// <summary>
		/// StartPosition is only used when the form is first shown, which is why FormExtends.Center
		/// sets it to Manual before it assigns a location.
		/// </summary>
		FormStartPosition StartPosition { get; set; }
		bool TopLevel { get; set; }
		bool TopMost { get; set; }
		Color TransparencyKey { get; set; }
		FormWindowState WindowState { get; set; }
	}
}
