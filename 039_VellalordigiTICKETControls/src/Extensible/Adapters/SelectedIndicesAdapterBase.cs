/*
 * Presents the typed selection of its base as a list of selected indices, so derived adapters only
 * supply the component access and the event hookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	internal abstract class SelectedIndicesAdapterBase<TComponent> : SelectedAdapterBase<TComponent, IList> where TComponent : IComponent
	{
		public event EventHandler<ValueChangedEventArgs<IList>> SelectedIndicesChanged
		{
			add { base.SelectedChanged += value; }
			remove { base.SelectedChanged -= value; }
		}

		public IList SelectedIndices
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return (this.Selected); }
			[System.Diagnostics.DebuggerNonUserCode()]
			set { this.Selected = value; }
		}

		/// <summary>
		/// Writes that ListComparer.Default judges equal to the current list are ignored and raise
		/// no SelectedIndicesChanged.
		/// </summary>
		protected override IEqualityComparer<IList> EqualityComparer
		{
			get { return (ListComparer.Default); }
		}

		/// <summary>
		/// Starts from a null selection, and that value is pushed into each component when it is
		/// attached.
		/// </summary>
		protected SelectedIndicesAdapterBase() : base(null)
		{
		}
	}
}
