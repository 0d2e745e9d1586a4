/*
 * Defines what a signature capture controller exposes: the signature image, localized prompt and
 * caption texts, an inversion flag, and the violation descriptions shown alongside the signature.
 */
using System.Collections.Generic;
using System.Drawing;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Utilities.Localization;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Signature.Controllers
{
    public interface ISignatureController : IVisualController
    {
        /// <summary>
        /// Read-only, so callers check for a signature here rather than setting it.
        /// </summary>
        bool HasValue { get; }
        bool IsInverted { get; set; }
        ILocalized<string> PleaseSignText { get; set; }
        Image Signature { get; set; }
        ILocalized<string> SignatureTextBold { get; set; }
        ILocalized<string> SignatureTextNormal { get; set; }
        IEnumerable<string> ViolationDescriptions { get; }
        void Clear();
    }
}
