/*
 * Base for support-page controllers that join an owning support controller by making it their
 * parent and leave by clearing the parent; Detach ignores its owner argument and always sets the
 * parent to null.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.Support.Controllers
{
  using System;
  using System.Windows.Forms;
  using Vellalor.digiTICKET.Controls.Mvc.Controllers;
  using Vellalor.digiTICKET.Data;

  public abstract class SupportPageControllerBase<TView> : NestedVisualController<TView>, ISupportPageController
    where TView : Control
  {
    public abstract String Title { get; }

    public void Attach(ISupportController owner)
    {
      SetParent(owner);
    }
    public void Detach(ISupportController owner)
    {
      SetParent(null);
    }
  }
}
