/*
 * Declares the application controller. It combines the form controller, close approval, controller
 * and view selection, and WCF IExtensibleObject extensions with the application's branding, help,
 * version and theme settings. Theme holds the current theme name and Themes lists the names on
 * offer. ThemeChanged lets listeners follow changes to the theme, and CreateAuthenticator supplies
 * an IAuthenticator.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security.Principal;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Themes;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticator.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Mvc.App.Controllers {
  public interface IApp : IFormController, ICloseApprover, ISelectableController, ISelectedView, IExtensibleObject<IApp> {

    event EventHandler ThemeChanged;

    Icon AppIcon { get; }

    string AppWebLinkText {get;}

    Uri AppWebLinkUri {get;}

    object CurrentDevice { get; }

    string Theme {get;set;}

    Image CustomerLogo { get; }

    string CustomerLogoFile { get; }

    string HelpFile { get; }

    Image Logo { get; }

    IEnumerable<string> Themes {get;}

    string VersionText { get; }

    IAuthenticator CreateAuthenticator();



  }
}
