/*
 * Orders SVG commands so that text is grouped by font. Non-null commands sort before null ones,
 * and SvgText commands sort before every other command. Among text, regular weight comes before
 * bold, and each weight is ordered by font size. Other commands are ordered by ascending Bounds.Y,
 * then by ascending Bounds.X. A shared Default instance is exposed for reuse.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Printing.SvgCommands;

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
    internal class GroupByFontCommandComparer : IComparer<ISvgCommand>
    {
        public static readonly GroupByFontCommandComparer Default = new GroupByFontCommandComparer();

        public int Compare(ISvgCommand x, ISvgCommand y)
        {
            int result = 0;
            if (x != null)
            {
                if (y != null)
                {
                    SvgText a = x as SvgText;
                    SvgText b = y as SvgText;
                    if (a != null)
                    {
                        if (b != null)
                        {
                            if (a.IsBold)
                            {
                                // Bold 10 against bold 12 gives a negative result, while bold
                                // against regular gives 1, placing bold after regular.
                                result = b.IsBold ? a.FontSize.CompareTo(b.FontSize) : 1;
                            }
                            else if (b.IsBold)
                            {
                                result = -1;
                            }
                            else
                            {
                                result = a.FontSize.CompareTo(b.FontSize);
                            }
                        }
                        else
                        {
                            result = -1;
                        }
                    }
                    else if (b != null)
                    {
                        result = 1;
                    }
                    else // only care about location if they aren't SvgText
                    {
                        // Equal X and Y leave the result at 0, so commands at the same spot rank
                        // equal; two nulls also return 0.
                        if (x.Bounds.Y < y.Bounds.Y)
                        {
                            result = -1;
                        }
                        else if (x.Bounds.Y > y.Bounds.Y)
                        {
                            result = 1;
                        }
                        else if (x.Bounds.X < y.Bounds.X)
                        {
                            result = -1;
                        }
                        else if (x.Bounds.X > y.Bounds.X)
                        {
                            result = 1;
                        }
                    }
                }
                else
                {
                    result = -1;
                }
            }
            else if (y != null)
            {
                result = 1;
            }
            return result;
        }
    }
}
