/*
 * Specializes the generic selection base to integer indices, with -1 passed to the base
 * constructor and compared by the default int comparer; SelectedIndex and SelectedIndexChanged
 * simply forward to the base's Selected value and SelectedChanged event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	internal abstract class SelectedIndexAdapterBase<TComponent> : SelectedAdapterBase<TComponent, int>, ISelectedIndexAdapter, IDisposable
		where TComponent : IComponent
	{
		protected override IEqualityComparer<int> EqualityComparer
		{
			get
			{
				return EqualityComparer<int>.Default;
			}
		}

		protected SelectedIndexAdapterBase()
			: base(-1)
		{
		}

		public event EventHandler<ValueChangedEventArgs<int>> SelectedIndexChanged
		{
			add
			{
				base.SelectedChanged += value;
			}
			remove
			{
				base.SelectedChanged -= value;
			}
		}

		public int SelectedIndex
		{
			get
			{
				return base.Selected;
			}
			set
			{
				base.Selected = value;
			}
		}
	}
}
