namespace System.Windows.Forms
{
    /// <summary>
    /// The Label that the field app's controls derive from in the Compact Framework edition; on the
    /// desktop the framework's Label holds every member its subclasses use.
    /// </summary>
    public class LabelCF : Label
    {
    }
}
