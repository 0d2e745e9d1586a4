namespace System.Windows.Forms
{
    /// <summary>
    /// The ListBox that the field app's controls derive from in the Compact Framework edition; on the
    /// desktop the framework's ListBox holds every member its subclasses use.
    /// </summary>
    public class ListBoxCF : ListBox
    {
    }
}
