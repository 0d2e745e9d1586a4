namespace Vellalor.digiTICKET.Controls
{
    /// <summary>
    /// Creates the control item (list view item, tree node, ...) that shows a value.
    /// </summary>
    public interface IControlItemProvider<TControlItem>
    {
        TControlItem CreateItem(object value);
    }

    /// <summary>
    /// Creates the control item that shows a value of type <typeparamref name="TValue"/>.
    /// </summary>
    public interface IControlItemProvider<TControlItem, TValue> : IControlItemProvider<TControlItem>
    {
        TControlItem CreateItem(TValue value);
    }
}
