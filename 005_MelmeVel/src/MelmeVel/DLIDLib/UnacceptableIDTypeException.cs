/*
 * Carries the identification object that triggered the error alongside its message, exposed
 * read-only through ID.
 */
namespace MelmeVel.DLIDLib
{
    using MelmeVel.DLIDLib.IdentificationTypes;
    using DriverLicense;

    public class UnacceptableIDTypeException : DLIDLibException
    {
        private IIdentification id;

        /// <summary>
        /// Uses a fixed default message and delegates to the two-argument constructor.
        /// </summary>
        internal UnacceptableIDTypeException(IIdentification id) : this(EmbeddedResources.hz(0x32fd), id)
        {
        }

        internal UnacceptableIDTypeException(string message, IIdentification id) : base(message)
        {
            this.id = id;
        }

        public IIdentification ID
        {
            get
            {
                return this.id;
            }
        }
    }
}
