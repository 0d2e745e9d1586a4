/*
 * Builds a filled tab page hosting a PageView for a given Page and ViewContext, as the associated
 * item the provider base hands out.
 */
using System.Globalization;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements.Providers
{
    public class PageViewProvider : AssociatedItemProviderBase<Page, ViewContext, TabPage>
    {
        protected override bool TryGetValue(Page page, ViewContext context, out TabPage result)
        {
            result = null;
            // Both inputs are required; otherwise result stays null.
            if (page != null && context != null)
            {
                // The tab page comes from the default component provider, while the PageView is
                // constructed directly.
                TabPage tabPage = ComponentProvider.Default.CreateComponent<TabPage>();
                tabPage.Dock = DockStyle.Fill;
                tabPage.AutoScroll = false;
                // For example, a PageDesc of "Main" gives the name "tabPageMain".
                tabPage.Name = string.Format(CultureInfo.InvariantCulture, "tabPage{0}", page.PageDesc);
                PageView pageView = new PageView(context)
                {
                    Page = page,
                    Dock = DockStyle.Fill
                };
                tabPage.Controls.Add(pageView);
                result = tabPage;
                return true;
            }
            // Reached only when page or context is null, so this returns false.
            return result != null;
        }
    }
}
