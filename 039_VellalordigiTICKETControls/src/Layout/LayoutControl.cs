using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Padding = System.Windows.Forms.Padding;

namespace Vellalor.digiTICKET.Controls.Layout
{
	/// <summary>
	/// Controle que gerencia o layout dos filhos de acordo com o provedor que lhe for associado.
	/// </summary>
	public class LayoutControl : MetroPanel
	{
		private Padding _ItemPadding = new Padding(3);
		/// <summary>
		/// Gets or sets the ItemPadding.
		/// </summary>
		public Padding ItemPadding
		{
			get { return _ItemPadding; }
			set
			{
				if (_ItemPadding != value)
				{
					_ItemPadding = value;
					OnItemPaddingChanged(value);
				}
			}
		}

		private int _LayoutCount;
		private ILayoutProvider<Control> _LayoutProvider;
		private int _PauseLayoutCount;

		/// <summary>
		/// Gets or sets the layout provider.
		/// </summary>
		public ILayoutProvider<Control> LayoutProvider
		{
			get { return _LayoutProvider; }
			set
			{
				if (!ReferenceEquals(_LayoutProvider, value))
				{
					_LayoutProvider = value;
					OnLayoutProviderChanged(value);
				}
			}
		}

		/// <summary>
		/// Every request is counted, even a skipped one, so ResumeApplyLayout can tell whether any
		/// layout was asked for while paused.
		/// </summary>
		protected void ApplyLayout()
		{
			Interlocked.Increment(ref _LayoutCount);

			// Layout runs only when it is not paused, has a handle, a provider, is visible and has
			// children. Requests that fail the other conditions are retried by the handle, visibility,
			// resize and child events.
			if (Interlocked.CompareExchange(ref _PauseLayoutCount, 0, 0) == 0 &&
				IsHandleCreated &&
				_LayoutProvider != null &&
				Visible &&
				Controls.Count > 0)
			{
				OnApplyLayout();
			}
		}

		protected virtual void OnApplyLayout()
		{
			Control[] targetControls = Controls.Cast<Control>().Where(x => x.Visible).ToArray();
			if (targetControls.Length > 0)
			{
				System.Collections.Generic.IReadOnlyList<System.Drawing.Rectangle> layout;
				// The provider returns one rectangle per control, in the same order as
				// targetControls, so layout[i] belongs to targetControls[i].
				if (_LayoutProvider.TryGetLayout(targetControls, ClientRectangle, out layout))
				{
					bool shouldInvalidate = false;
					for (int i = 0; i < targetControls.Length; i++)
					{
						if (targetControls[i].Bounds != layout[i])
						{
							// Bounds are assigned only when they differ, which avoids a resize and
							// relayout cascade in children whose position did not change.
							targetControls[i].Bounds = layout[i];
							shouldInvalidate = true;
						}
					}
					// Enquanto este laço esteja distribuindo o layout... a normalidade é que os bounds dos campos estejam
					// incorretos.
					// O laço acima, deixa o campo pronto para resolver o pedido de 'Invalidade'... e aqui solicito a invalidação de uma vez
					if (shouldInvalidate) Invalidate();
				}
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			if (e == null)
				throw new ArgumentNullException("e");

			base.OnControlAdded(e);
			e.Control.VisibleChanged += OnControlVisibleChanged;
			ApplyLayout();
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			if (e == null)
				throw new ArgumentNullException("e");

			base.OnControlRemoved(e);
			e.Control.VisibleChanged -= OnControlVisibleChanged;
			ApplyLayout();
		}

		private void OnControlVisibleChanged(object sender, EventArgs e)
		{
			ApplyLayout();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			// The layout runs before the base handler, so children are placed before HandleCreated
			// subscribers see the control.
			ApplyLayout();
			base.OnHandleCreated(e);
		}

		private void OnItemPaddingChanged(Padding value)
		{
			var provider = LayoutProvider;
			if (provider != null) provider.ItemPadding = value;
		}

		private void OnLayoutProviderChanged(ILayoutProvider<Control> value)
		{
			// The provider takes the control's current ItemPadding when it is attached, and later
			// changes are pushed to it by OnItemPaddingChanged.
			if (value != null) value.ItemPadding = _ItemPadding;
			ApplyLayout();
		}

		protected override void OnResize(EventArgs eventargs)
		{
			base.OnResize(eventargs);
			ApplyLayout();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			ApplyLayout();
		}

		/// <summary>
		/// Pause and resume calls must be paired. Nested pauses hold layout until the outermost
		/// resume.
		/// </summary>
		protected void PauseApplyLayout()
		{
			Interlocked.Increment(ref _PauseLayoutCount);
		}

		public override void Refresh()
		{
			ApplyLayout();
			base.Refresh();
		}

		protected void ResumeApplyLayout()
		{
			int newCount = Interlocked.Decrement(ref _PauseLayoutCount);
			if (newCount == 0)
			{
				// The pending counter is reset when the outermost resume occurs, and at most one
				// layout is applied however many requests arrived during the pause.
				int layoutCount = Interlocked.Exchange(ref _LayoutCount, 0);
				if (layoutCount > 0) ApplyLayout();
			}
		}
	}
}
