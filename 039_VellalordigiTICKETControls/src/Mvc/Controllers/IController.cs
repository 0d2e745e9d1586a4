using System;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
    /// <summary>
    /// The root contract of every controller: a disposable object with a life-cycle state.
    /// </summary>
    public interface IController : IDisposable
    {
        /// <summary>
        /// The disposal stages the controller has reached.
        /// </summary>
        ControllerStates ControllerState { get; }
    }
}
