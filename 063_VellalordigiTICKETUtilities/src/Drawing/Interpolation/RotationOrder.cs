/*
 * Lists the six orders in which X, Y and Z rotations can apply.
 */
namespace Vellalor.digiTICKET.Utilities.Drawing.Interpolation
{
  enum RotationOrder
  {
    OrderXYZ,
    OrderXZY,
    OrderYZX,
    OrderYXZ,
    OrderZXY,
    OrderZYX
  }
}
