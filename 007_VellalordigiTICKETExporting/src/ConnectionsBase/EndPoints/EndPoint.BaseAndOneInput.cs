namespace Vellalor.digiTICKET.Exporting.ConnectionsBase.EndPoints
{
    /// <summary>
    /// Base class for all endpoints: sends one untyped value.
    /// </summary>
    public abstract class EndPoint : IEndPoint
    {
        /// <summary>
        /// Transmits a value; typed endpoints unpack it into their own arguments.
        /// </summary>
        public abstract void Send(object value);
    }

    /// <summary>
    /// Base class for endpoints that handle sending of one object instance.
    /// </summary>
    /// <typeparam name="TIn">The type of the object being sent.</typeparam>
    public abstract class EndPoint<TIn> : EndPoint, IEndPoint<TIn>
    {
        public abstract void Send(TIn value);

        public override void Send(object value)
        {
            Send((TIn)value);
        }
    }
}
