/*
 * Maps start, distance, elapsed time and duration to an interpolated float value.
 */
namespace Vellalor.digiTICKET.Utilities.Drawing.Interpolation
{
  public delegate float EasingFunc(float start, float distance, float ellapsedTime, float duration);
}
