/*
 * Wraps a database object so that writes to it are saved to the local store after a five second
 * delay, with the base delayed-save class calling OnSave. The user id is fixed at construction,
 * and the lock object is either the one given or a private one. Save errors go to the exception
 * handler instead of being thrown.
 */
using System;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Data.Client
{
    public class DelayedWriter<T> : DelayedObjectSave<T>
        where T : class, IDatabaseObject, IXmlConvertable
    {
        public int? UserId { get; private set; }

        protected override bool ResetTimerAfterEachWrite
        {
            get
            {
                return true;
            }
        }

        public DelayedWriter(int? userId, T value, object syncObject)
          : base(TimeSpan.FromSeconds(5), syncObject)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (syncObject == null)
                throw new ArgumentNullException("syncObject");

            UserId = userId;

            Value = value;
        }
        /// <summary>
        /// The overloads without a user id take User.CurrentUserId at the moment of construction,
        /// not at save time.
        /// </summary>
        public DelayedWriter(T value, object syncObject)
            : this(User.CurrentUserId, value, syncObject)
        {
        }
        public DelayedWriter(T value)
            : this(User.CurrentUserId, value, new object())
        {
        }
        public DelayedWriter(int? userId, T value)
            : this(userId, value, new object())
        {
        }

        protected override void OnSave(T value)
        {
            try
            {
                DataAccessLocal.Save(UserId, value, true);
            }
            catch (Exception ex)
            {
                // Errors are reported here and not rethrown, so a failed save does not reach the
                // code that triggered it.
                ExceptionHandler.Handle(ex);
            }
        }
    }
}
