using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace Vellalor.digiTICKET.Utilities.Commanding
{
    /// <summary>Provides a delegate-based implementation of a <see cref="ICommand">command</see> that is also a listener to a <see cref="INotifyPropertyChanged.PropertyChanged">property-changed event</see>.</summary>
    /// <seealso cref="DelegateCommand"/>
    public class DelegatePropertyChangedCommand : DelegateCommand
    {
        #region Fields

        private PropertyInfo _Property;
        private WeakReference _WeakOwner;

        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="DelegatePropertyChangedCommand"/> class.</summary>
        /// <param name="executeAction">The callback which will be executed when this command is invoked.</param>
        /// <param name="canExecute">The value which determines whether this command can be executed.</param>
        /// <param name="owner">The owner of the property.</param>
        /// <param name="propertyName">The name of the property to listen for.</param>
        public DelegatePropertyChangedCommand(Action<object> executeAction, Func<object, bool> canExecute, INotifyPropertyChanged owner, string propertyName) : base(executeAction, canExecute)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName");
            }

            Init(owner, propertyName);
        }

        /// <summary>Initializes a new instance of the <see cref="DelegatePropertyChangedCommand"/> class.</summary>
        /// <param name="executeAction">The callback which will be executed when this command is invoked.</param>
        /// <param name="canExecute">The value which determines whether this command can be executed.</param>
        /// <param name="owner">The owner of the property.</param>
        /// <param name="propertyName">The name of the property to listen for.</param>
        public DelegatePropertyChangedCommand(Action executeAction, Func<object, bool> canExecute, INotifyPropertyChanged owner, string propertyName) : base(executeAction, canExecute)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName");
            }

            Init(owner, propertyName);
        }

        #endregion

        #region Methods

        /// <summary>Returns whether an invocation to this <see cref="DelegatePropertyChangedCommand"/> can execute an <see cref="DelegateCommand._ExecuteAction">action</see>.</summary>
        /// <param name="parameter">The data used by the command. If the command does not require data to be passed, this object can be set to null.</param>
        /// <returns><see langword="true"/> if this command can be executed; otherwise, <see langword="false"/>.</returns>
        protected override bool CanExecute(object parameter)
        {
            object propertyValue;
            // CanExecute receives the watched property's value, not the command parameter, and is
            // false once the owner has been collected.
            return TryGetPropertyValue(out propertyValue) && base.CanExecute(propertyValue);
        }

        private void Init(INotifyPropertyChanged owner, string propertyName)
        {
            // Only public instance properties on the runtime type are found, and the assignment
            // keeps the PropertyInfo for later reads.
            if ((_Property = owner.GetType().GetProperty(propertyName)) == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Object '{0}' does not have property '{1}'", owner.GetType().Name, propertyName));
            }

            // The weak event subscription and the WeakReference keep this command from holding the
            // owner alive.
            WeakEventManager.AddHandler<INotifyPropertyChanged, PropertyChangedEventHandler>(owner, propertyName, OnPropertyChanged);
            _WeakOwner = new WeakReference(owner);
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The name is compared again as a guard, even though the subscription is already
            // filtered by name.
            if (e.PropertyName == _Property.Name)
            {
                UpdateCanExecute();
            }
        }

        private bool TryGetPropertyValue(out object result)
        {
            INotifyPropertyChanged owner;
            if (_WeakOwner.TryGetTarget(out owner))
            {
                // Reads the property through reflection each time, so the value is always current.
                result = _Property.GetValue(owner, null);
                return true;
            }
            result = null;
            return false;
        }

        private void UpdateCanExecute()
        {
            object value;
            if (TryGetPropertyValue(out value))
            {
                ((ICommand) this).CanExecute(value);
            }
        }

        #endregion
    }
}
