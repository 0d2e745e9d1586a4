/*
 * Loads an XSLT print layout stored as a setting and compiles it for transforms. The setting name
 * is built from the module and document name, and that setting is fetched through an asynchronous
 * data access select. The calling thread blocks until the select finishes, and its value is
 * compiled as a style sheet. If the select fails, or no setting matches, an exception is thrown on
 * the calling thread.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Transformers.Xsl;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
    /// <summary>
    /// Static class containing methods for retrieving XML data and loading style sheets for use with transforms.
    /// </summary>
    public static class XsltHelper
    {
        private const String PREFIX = "PRINT_";
        private const String SUFFIX = "_XSL";
        /// <summary>
        /// For example, module "SALES" and document "Ticket" give "PRINT_SALES_Ticket_XSL".
        /// </summary>
        internal const String XSL_FORMAT = PREFIX + "{0}_{1}" + SUFFIX;

        private static IDataAccess DefaultDataAccess
        {
            // Each read creates a new LocalDataAccess instance.
            get { return new LocalDataAccess(); }
        }

        internal static System.Xml.Xsl.XslCompiledTransform CreateStyleSheet(IApplicationCredentials credentials, IDataAccess dataAccess, String module, String transformName)
        {
            using (Stream stream = LoadTransformData(credentials, dataAccess, module, transformName))
            {
                // The stream is rewound so compilation reads from the start, wherever the stream
                // was left.
                stream.Position = 0;
                return XslTransformer.CreateStyleSheet(stream);
            }
        }

        internal static System.Xml.Xsl.XslCompiledTransform CreateStyleSheet(IApplicationCredentials credentials, String module, String transformName) 
            => CreateStyleSheet(credentials, DefaultDataAccess, module, transformName);

        internal static String GetDocumentName(String settingName)
        {
            // The first two parts and the last part are dropped. For example,
            // "PRINT_SALES_Ship_Label_XSL" splits into five parts, and two are kept, giving
            // "Ship_Label". A name with fewer than three parts gives an empty string.
            var splitted = settingName.Split('_');
            return String.Join("_", splitted.Skip(2).Take(splitted.Length - 3).ToArray());
        }

        private static Setting GetSelectTemplate(String module, String transformName)
        {
            Setting setting = Setting.GetTemplate();
            setting.Name = GetSettingName(module, transformName);
            return setting;
        }

        public static String GetSettingName(String module, String documentName)
        {
            return String.Format(CultureInfo.InvariantCulture, XSL_FORMAT, module, documentName);
        }

        private static Setting LoadSetting(IApplicationCredentials credentials, IDataAccess dataAccess, Setting template)
        {
            Setting retVal = null;
            Exception error = null;

            // Only the first returned setting is kept, and an empty result leaves retVal null.
            Action<System.Collections.Generic.IEnumerable<Setting>> onSuccess = settings => retVal = settings.FirstOrDefault();
            Action<Exception> onFail = err => error = err;

            using (var resetEvent = new EventWaitHandleProvider().GetItem(false))
            {
                var context = new SelectContext<Setting>(resetEvent, onSuccess, onFail);

                // The handler is attached before SelectAsync starts, so the completion cannot be
                // missed. WaitOne then blocks until the select context signals the handle.
                dataAccess.SelectCompleted += context.OnEvent;
                dataAccess.SelectAsync(credentials, template.AsEnumerable());
                resetEvent.WaitOne();
            }

            // An error captured by the callback is rethrown here on the caller's thread.
            if (error != null)
            {
                throw error;
            }

            if (retVal == null)
            {
                // The message shows only the document part of the setting name.
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Print layout not found for '{0}'", GetDocumentName(template.Name)));
            }

            return retVal;
        }

        private static Stream LoadTransformData(IApplicationCredentials credentials, IDataAccess dataAccess, String module, String transformName)
        {
            var template = LoadSetting(credentials, dataAccess, GetSelectTemplate(module, transformName));
            // The caller owns the returned stream, and CreateStyleSheet disposes it with its using
            // block.
            return template.GetValueAsStream();
        }
    }
}
