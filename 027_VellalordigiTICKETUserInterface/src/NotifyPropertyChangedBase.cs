using System.ComponentModel;

namespace Vellalor.digiTICKET.UserInterface
{
    /// <summary>
    /// Base of the layout view-models: raises <see cref="PropertyChanged"/> for a named property.
    /// </summary>
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
