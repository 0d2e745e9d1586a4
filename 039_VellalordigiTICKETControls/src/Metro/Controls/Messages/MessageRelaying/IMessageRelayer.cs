namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying
{
    /// <summary>
    /// Marks an item of a <see cref="MessageRouter"/> that relays window messages to child components.
    /// </summary>
    internal interface IMessageRelayer
    {
    }

    /// <summary>
    /// Marks a relayer of client-area mouse messages; callers find these in a router to suspend them.
    /// </summary>
    internal interface IMouseMessageRelayer : IMessageRelayer
    {
    }

    /// <summary>
    /// Marks a relayer of non-client-area mouse messages.
    /// </summary>
    internal interface INcMouseMessageRelayer : IMessageRelayer
    {
    }
}
