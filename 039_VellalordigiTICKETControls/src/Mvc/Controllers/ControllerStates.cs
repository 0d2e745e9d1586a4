/*
 * Bit flags for a controller's lifecycle, so states such as Initializing and the two disposal
 * stages can be held together in one value.
 */
using System;
using Vellalor.digiTICKET.Controls.Mvc.App.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities.Events;
using Svg;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers {

  [Flags]
  public enum ControllerStates {
    None = 0,
    ControllerDisposeBegin = 0x01,
    ControllerDisposeEnd = 0x02,
    Initializing = 0x04,
    NotYetInitialized = 0x08
  }

}
