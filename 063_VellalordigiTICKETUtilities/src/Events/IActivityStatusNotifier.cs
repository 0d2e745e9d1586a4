/*
 * Named source that exposes its current ActivityStatus and raises events when that status or an
 * activity detail changes.
 */
using System;
namespace Vellalor.digiTICKET.Utilities.Events
{
	public interface IActivityStatusNotifier
	{
		event EventHandler<ValueChangedEventArgs<ActivityStatus>> StatusChanged;
		event EventHandler<ActivityDetailChangedEventArgs> ActivityDetailChanged;
		string Name { get; }
		ActivityStatus Status { get; }
	}
}
