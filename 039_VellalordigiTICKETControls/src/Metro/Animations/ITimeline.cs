/*
 * Timing settings for an animation: optional begin time, duration, repeat behavior, speed ratio
 * and auto-reverse, plus a Completed event.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Metro.Animations
{
    internal interface ITimeline
    {
        event EventHandler Completed;
        
        bool AutoReverse { get; set; }
        TimeSpan? BeginTime { get; set; }
        TimeSpan Duration { get; set; }
        RepeatBehavior RepeatBehavior { get; set; }
        double SpeedRatio { get; set; }
    }
}
