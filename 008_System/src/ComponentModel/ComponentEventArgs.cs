using System;
using System.ComponentModel;

namespace System.ComponentModel
{
	/// <summary>
	/// Provides data for the <see cref="System.ComponentModel.IComponentChangeService.ComponentAdded"/>, 
	/// <see cref="System.ComponentModel.IComponentChangeService.ComponentAdding"/>, 
	/// <see cref="System.ComponentModel.IComponentChangeService.ComponentRemoved"/>, 
	/// and <see cref="System.ComponentModel.IComponentChangeService.ComponentRemoving"/> events.
	/// </summary>
  public class ComponentEventArgs : EventArgs
  {
		/// <summary>
		/// Set only by the constructor, so the component stays fixed once the event data exists. A
		/// null component is stored as given.
		/// </summary>
		private IComponent _Component;
    /// <summary>
    /// Gets the <see cref='System.ComponentModel.IComponent' /> with which the event is concerned.
    /// </summary>
    public virtual IComponent Component { get { return _Component; } }
		/// <summary>
		/// Initializes a new instance of the <see cref="T:System.ComponentModel.ComponentEventArgs"></see> class.
		/// </summary>
		/// <param name="component">The component with which this event is concerned.</param>
    public ComponentEventArgs(IComponent component) { _Component = component;}
  }
}
