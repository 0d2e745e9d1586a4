/*
 * Maps an easing type to a function of start, distance, elapsed time and duration; any other type
 * throws NotSupportedException.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Drawing.Interpolation
{
  /// <summary>
  /// Easing curves by type (Robert Penner's equations).
  /// </summary>
  public static class Interpolate
  {
    public static EasingFunc GetEasingFunc(EaseType type)
    {
      switch (type)
      {
        case EaseType.Linear:
          return (start, distance, t, duration) => distance * t / duration + start;
        case EaseType.EaseInOutQuad:
          return (start, distance, t, duration) =>
          {
            // Time now counts half-durations. For example, with distance 10 and duration 2, t 0.5
            // gives start + 1.25 and t 1.5 gives start + 8.75.
            t /= duration / 2;
            if (t < 1) return distance / 2 * t * t + start;
            t--;
            return -distance / 2 * (t * (t - 2) - 1) + start;
          };
        default:
          throw new NotSupportedException(type.ToString());
      }
    }
  }
}
