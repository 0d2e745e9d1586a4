using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers {
    /// <summary>
    /// Defines the contract for a nested controller.
    /// </summary>
    public interface INestedController : IController, IChildOf<IController> {

      /// <summary>
      /// Controller that owns this one.
      /// </summary>
      IController Owner {
        get;
      }

    }

}
