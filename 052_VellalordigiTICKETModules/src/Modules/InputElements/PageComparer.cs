using System.Collections.Generic;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements
{
    /// <summary>
    /// Orders pages by their position in their page collection; null sorts last, as in
    /// <see cref="InputElementComparer"/>.
    /// </summary>
    public class PageComparer : IComparer<Page>
    {
        public int Compare(Page x, Page y)
        {
            if (ReferenceEquals(x, y))
                return 0;
            if (y == null)
                return -1;
            if (x == null)
                return 1;
            return x.Index.CompareTo(y.Index);
        }
    }
}
