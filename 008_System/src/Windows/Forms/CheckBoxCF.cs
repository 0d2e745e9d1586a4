namespace System.Windows.Forms
{
    /// <summary>
    /// The CheckBox that the field app's controls derive from in the Compact Framework edition; on the
    /// desktop the framework's CheckBox holds every member its subclasses use.
    /// </summary>
    public class CheckBoxCF : CheckBox
    {
    }
}
