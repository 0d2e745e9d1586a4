/*
 * Represents one callback registration on a CancellationTokenSource as an id plus source pair.
 * Disposing it asks the source to remove the callback, and two registrations are equal when both
 * the id and the source reference match.
 */
using System;

namespace System.Threading
{
    public struct CancellationTokenRegistration : IDisposable, IEquatable<CancellationTokenRegistration>
    {
        private readonly int _Id;
        private readonly CancellationTokenSource _Source;

        internal CancellationTokenRegistration(int id, CancellationTokenSource source)
        {
            _Id = id;
            _Source = source;
        }

        public void Dispose()
        {
            // A default-constructed registration has no source, so Dispose does nothing for it.
            if (_Source != null)
            {
                _Source.RemoveCallback(this);
            }
        }

        public bool Equals(CancellationTokenRegistration other)
        {
            return _Id == other._Id && (object)_Source == (object)other._Source;
        }

        public override int GetHashCode()
        {
            // The id is mixed with the source's hash, using 0 for a null source so default values
            // hash without throwing.
            return _Id.GetHashCode() ^ (_Source == null ? 0 : _Source.GetHashCode());
        }

        public override bool Equals(object obj)
        {
            return obj is CancellationTokenRegistration && Equals((CancellationTokenRegistration)obj);
        }

        public static bool operator ==(CancellationTokenRegistration left, CancellationTokenRegistration right)
        {
            return left.Equals(right);
        }
        public static bool operator !=(CancellationTokenRegistration left, CancellationTokenRegistration right)
        {
            return !left.Equals(right);
        }
    }
}
