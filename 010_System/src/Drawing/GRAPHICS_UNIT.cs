/*
 * Exposes each GraphicsUnit value as a constant of a static class, so the values can be written as
 * GRAPHICS_UNIT members wherever a compile-time constant is needed.
 */
namespace System.Drawing
{
    public static class GRAPHICS_UNIT
    {
        public const GraphicsUnit World = GraphicsUnit.World;
        public const GraphicsUnit Display = GraphicsUnit.Display;
        public const GraphicsUnit Pixel = GraphicsUnit.Pixel;
        public const GraphicsUnit Point = GraphicsUnit.Point;
        public const GraphicsUnit Inch = GraphicsUnit.Inch;
        public const GraphicsUnit Document = GraphicsUnit.Document;
        public const GraphicsUnit Millimeter = GraphicsUnit.Millimeter;
    }
}
