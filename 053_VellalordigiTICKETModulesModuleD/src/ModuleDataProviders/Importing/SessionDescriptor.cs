
namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing
{
    /// <summary>
    /// A simple container for telegram text.
    /// </summary>
    class SessionDescriptor : ISessionDescriptor
    {
        /// <summary>
        /// The text is assigned only through the constructor and has no public setter, so a
        /// descriptor never changes after creation; a null text is stored as given.
        /// </summary>
        private string _text;

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionDescriptor"/> class.
        /// </summary>
        /// <param name="text">The telegram text.</param>
        public SessionDescriptor(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Gets the telegram text.
        /// </summary>
        /// <value>The telegram text.</value>
        public string Text
        {
            get { return _text; }
            private set { _text = value; }
        }
    }
}
