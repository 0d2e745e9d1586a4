namespace Vellalor.digiTICKET.Utilities.Events
{
    using System;

    /// <summary>
    /// Specifies an event that has two generic members.
    /// </summary>
    /// <typeparam name="T1">The member to specify as item1.</typeparam>
    /// <typeparam name="T2">The member to specify as item2.</typeparam>
    public class ItemsEventArgs<T1, T2> : EventArgs
    {
        /// <summary>
        /// Backer for the <see cref="Item1"/> property.
        /// </summary>
        private T1 _Item1;

        /// <summary>
        /// Backer for the <see cref="Item2"/> property.
        /// </summary>
        private T2 _Item2;

        /// <summary>
        /// Gets item1 which was passed to the event.
        /// </summary>
        public T1 Item1
        {
            get
            {
                return this._Item1;
            }

            private set
            {
                this._Item1 = value;
            }
        }

        /// <summary>
        /// Gets item2 which was passed to the event.
        /// </summary>
        public T2 Item2
        {
            get
            {
                return this._Item2;
            }

            private set
            {
                this._Item2 = value;
            }
        }

        /// <summary>
        /// Initializes a new ItemsEventArgs.
        /// </summary>
        /// <param name="item1">The generic member to specify as item1.</param>
        /// <param name="item2">The generic member to specify as item2.</param>
        public ItemsEventArgs(T1 item1, T2 item2)
        {
            // Both items are set only here, so the private setters keep them fixed once the event
            // is raised. Either may be null or default.
            this.Item1 = item1;
            this.Item2 = item2;
        }
    }
}
