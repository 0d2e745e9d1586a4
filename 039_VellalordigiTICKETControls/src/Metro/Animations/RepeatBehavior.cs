namespace Vellalor.digiTICKET.Controls.Metro.Animations
{
    /// <summary>
    /// How often a timeline repeats; the default value plays it once.
    /// </summary>
    internal struct RepeatBehavior
    {
    }
}
