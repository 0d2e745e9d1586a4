/*
 * An IExtension<T> for any extensible owner T, with Attach and Detach each taking that owner as
 * their only argument.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Mvc
{
  public class MenuedControlExtension<T> : IExtension<T>
    where T : IExtensibleObject<T>
  {
    public void Attach( T owner )
    {
      throw new NotImplementedException();
    }

    public void Detach( T owner )
    {
      throw new NotImplementedException();
    }
  }
}
