/*
 * Exposes a settable item decorator and raises ItemDecoratorChanged with the old and new values
 * when it changes. The generic form uses new to narrow both members to IItemDecorator<TItem>, so
 * an implementer must supply both the base members and the narrowed ones.
 */
using System;
using Vellalor.digiTICKET.Utilities.Decorators;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Adapters
{
	public interface IItemDecoratorAdapter : IDisposable
	{
		event EventHandler<ValueChangedEventArgs<IItemDecorator>> ItemDecoratorChanged;

		IItemDecorator ItemDecorator { get; set; }
	}

	public interface IItemDecoratorAdapter<TItem> : IItemDecoratorAdapter
	{
		new event EventHandler<ValueChangedEventArgs<IItemDecorator<TItem>>> ItemDecoratorChanged;

		new IItemDecorator<TItem> ItemDecorator { get; set; }
	}
}
