/*
 * Timeline that writes values into a named property of a target object for a given progress value.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Animations
{
    internal interface IAnimation : ITimeline
    {
        object Target { get; set; }
        string TargetPropertyName { get; set; }

        void UpdateTarget(double progress);
    }
}
