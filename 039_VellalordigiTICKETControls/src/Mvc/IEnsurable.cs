/*
 * A Begin and End asynchronous pair that takes required application credentials. EndEnsure hands
 * any failure back through its error out parameter.
 */
using System;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Mvc {

  public interface IEnsurable {
    IAsyncResult BeginEnsure([NotNull] IApplicationCredentials credentials, AsyncCallback callback, object state);
    void EndEnsure(IAsyncResult ar, out Exception error);
  }

}
