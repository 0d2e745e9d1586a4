/*
 * Declares a controller that tracks one selected nested controller and announces changes to it.
 * The generic form redeclares the property and event with new to use a narrower controller type,
 * so code using it need not cast from INestedController.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers {

  public interface ISelectableController : IController {

    #region Events

    event EventHandler<ValueChangedEventArgs<INestedController>> SelectedControllerChanged;

    #endregion

    #region Properties

    INestedController SelectedController {
      get;
      set;
    }

    #endregion
  }

  public interface ISelectableController<TController> : ISelectableController where TController : INestedController {

    #region Events

    new event EventHandler<ValueChangedEventArgs<TController>> SelectedControllerChanged;

    #endregion

    #region Properties

    new TController SelectedController {
      get;
      set;
    }

    #endregion

  }

}
