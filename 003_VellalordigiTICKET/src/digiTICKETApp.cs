using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Metro;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.App;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET
{
    /// <summary>
    /// The field app: its art is blank placeholders; the web link comes from the appSettings
    /// AppWebLinkText and AppWebLinkUri, the customer badge and help file from the files
    /// BadgeHelper fetches, and the device from this machine's device row. The splash fetches the
    /// configuration the views read, and the start ends when it can't.
    /// </summary>
    internal sealed class digiTICKETApp : ModulesAppControllerBase
    {
        private static readonly Image _Blank = new Bitmap(1, 1);

        static digiTICKETApp()
        {
            // The app's views are built from the Metro controls.
            ComponentProvider.Default = new MetroComponentProvider();
            LabelProvider.Default = new MetroLabelProvider();
        }

        protected override Image SplashScreenImage
        {
            get { return _Blank; }
        }

        public override Icon AppIcon
        {
            get { return SystemIcons.Application; }
        }

        public override string AppWebLinkText
        {
            get { return AppConfig.AppSettings["AppWebLinkText"]; }
        }

        public override Uri AppWebLinkUri
        {
            get { return new Uri(AppConfig.AppSettings["AppWebLinkUri"], UriKind.Absolute); }
        }

        public override object CurrentDevice
        {
            get { return Device.CurrentDevice; }
        }

        public override Image CustomerLogo
        {
            get { return File.Exists(CustomerLogoFile) ? Image.FromFile(CustomerLogoFile) : _Blank; }
        }

        public override string CustomerLogoFile
        {
            get { return BadgeHelper.BadgeFileName; }
        }

        public override string HelpFile
        {
            get { return BadgeHelper.HelpFileName; }
        }

        public override Image Logo
        {
            get { return _Blank; }
        }

        protected override DialogResult ProcessSpash()
        {
            var result = base.ProcessSpash();
            Exception error;
            if (result == DialogResult.OK && !ApplicationUpdater.TryUpdateConfiguration(ApplicationCredentialsProvider.Anonymous, out error))
            {
                ExceptionHandler.Handle(error, ErrorImportance.Fatal);
                result = DialogResult.Abort;
            }
            return result;
        }
    }
}
