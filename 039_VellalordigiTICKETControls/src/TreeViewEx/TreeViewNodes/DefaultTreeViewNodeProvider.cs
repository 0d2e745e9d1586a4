/*
 * Default node factory: wraps any non-null value in a TreeViewNode whose text is value.ToString()
 * and which keeps the value itself. A null value throws ArgumentNullException. One shared instance
 * is exposed as Default.
 */
using System;

namespace Vellalor.digiTICKET.Controls.TreeViewEx.TreeViewNodes
{
   using System;

   using Vellalor.digiTICKET.Controls.ControlItemProviders;

   internal sealed class DefaultTreeViewNodeProvider : TreeViewNodeProvider
   {
      public static readonly IControlItemProvider<TreeViewNode> Default = new DefaultTreeViewNodeProvider();

      public override TreeViewNode CreateItem(Object value)
      {
         if (value == null)
            throw new ArgumentNullException("value");

         return new TreeViewNode(value.ToString(), value);
      }
   }
}
