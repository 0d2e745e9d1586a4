/*
 * Carries the new and old Page given to its constructor, read-only to handlers; because it derives
 * from CancelEventArgs, a handler can set Cancel to veto the page change.
 */
using System.ComponentModel;
using Vellalor.digiTICKET.Modules.Modules.InputElements;

namespace Vellalor.digiTICKET.Modules.InputElements
{
    public class PageChangingEventArgs : CancelEventArgs
    {
        public PageChangingEventArgs(Page newPage, Page oldPage)
        {
            this.NewPage = newPage;
            this.OldPage = oldPage;
        }

        public Page NewPage
        {
            get;
            private set;
        }

        public Page OldPage
        {
            get;
            private set;
        }
    }
}
