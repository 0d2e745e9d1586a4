using System;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Data
{
    /// <summary>
    /// Number of records deleted, together with the error, if any.
    /// </summary>
    public class DeleteCompletedEventArgs : ResultEventArgs<int>
    {
        public DeleteCompletedEventArgs(int result, Exception error)
            : base(result, error)
        {
        }
    }
}
