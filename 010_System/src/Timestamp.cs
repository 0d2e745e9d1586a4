/*
 * Wraps a DateTime so WMI time values travel as their own type. A TimeSpan becomes a DateTime with
 * the same tick count, and implicit conversions let a Timestamp stand wherever a DateTime is
 * expected and the reverse. Equality and hashing defer to the wrapped DateTime.
 */
namespace System
{
    public struct Timestamp : IEquatable<Timestamp>
    {
        public DateTime Stamp
        {
            get;
            set;
        }

        /// <summary>
        /// Example: a one-hour TimeSpan becomes a DateTime one hour after DateTime.MinValue; a
        /// negative TimeSpan makes the DateTime constructor throw.
        /// </summary>
        public Timestamp(TimeSpan timeSpan)
            : this(new DateTime(timeSpan.Ticks))
        {
        }

        public Timestamp(DateTime timeSpan)
            : this()
        {
            Stamp = timeSpan;
        }

        public static implicit operator DateTime(Timestamp value)
        {
            return value.Stamp;
        }

        public static implicit operator Timestamp(DateTime timeSpan)
        {
            return new Timestamp(timeSpan);
        }

        #region Object
        public override bool Equals(object obj)
        {
            return obj is Timestamp && Equals((Timestamp)obj);
        }

        public override int GetHashCode()
        {
            return Stamp.GetHashCode();
        }
        #endregion
        #region IEquatable<Timestamp>

        public bool Equals(Timestamp other)
        {
            return other.Stamp == Stamp;
        }

        #endregion

        #region Operator
        public static bool operator ==(Timestamp left, Timestamp right)
        {
            return left.Stamp == right.Stamp;
        }

        public static bool operator !=(Timestamp left, Timestamp right)
        {
            return left.Stamp != right.Stamp;
        }

        #endregion
    }
}
