/*
 * A ContextMenu that can be built from an array of menu items added in order.
 */
namespace System.Windows.Forms
{
    public class ContextMenuCF : ContextMenu
    {
        public ContextMenuCF()
        {
        }

        public ContextMenuCF(MenuItem[] menuItems)
        {
            foreach (MenuItem menuItem in menuItems)
            {
                this.MenuItems.Add(menuItem);
            }
        }
    }
}
