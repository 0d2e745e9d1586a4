/*
 * Loads a print layout stored as an XSLT setting and compiles it. CreateStyleSheet builds the
 * setting name from the module and document names, then sends a select for a Setting with that
 * name through the data access. It blocks until the asynchronous reply arrives and compiles the
 * setting's stream as a style sheet. GetSettingName and GetDocumentName convert between the two
 * naming forms.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Threading;
using System.Xml.Xsl;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Transformers.Xsl;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
    /// <summary>
    /// Provides helper methods for XSLT when printing
    /// </summary>
    public static class XsltHelper
    {
        private const string PREFIX = "PRINT_";
        private const string SUFFIX = "_XSL";
        /// <summary>
        /// "PRINT_{0}_{1}_XSL"</summary>
        /// <remarks>
        /// {0}: module name.
        /// <br />
        /// {1}: document name
        /// </remarks>
        internal const string XSL_FORMAT = PREFIX + "{0}_{1}" + SUFFIX;

        /// <summary>
        /// Each read creates a new LocalDataAccess, which the two-argument CreateStyleSheet uses.
        /// </summary>
        private static IDataAccess DefaultDataAccess
        {
            get { return new Vellalor.digiTICKET.Data.Client.LocalDataAccess(); }
        }

        internal static XslCompiledTransform CreateStyleSheet([NotNull] IApplicationCredentials credentials,
            IDataAccess dataAccess, string module, string transformName)
        {
            XslCompiledTransform retVal;
            using (Stream xsltStream = LoadTransformData(credentials, dataAccess, module, transformName))
            {
                // Rewinds the stream so compilation starts at its first byte. The using block
                // disposes the stream once it is compiled.
                xsltStream.Position = 0;
                retVal = XslTransformer.CreateStyleSheet(xsltStream);
            }

            return retVal;
        }

        internal static XslCompiledTransform CreateStyleSheet([NotNull] IApplicationCredentials credentials,
            string module, string transformName)
        {
            return CreateStyleSheet(credentials, DefaultDataAccess, module, transformName);
        }

        internal static string GetDocumentName(string settingName)
        {
            // Drops the first two parts (prefix and module) and the last one (suffix). Example:
            // "PRINT_SALES_TICKET_A4_XSL" splits into 5 parts, and Skip(2).Take(2) keeps TICKET
            // and A4, giving "TICKET_A4". Document names may contain underscores but module names
            // may not, since "PRINT_MY_MOD_DOC_XSL" gives "MOD_DOC". Fewer than three parts give
            // "".
            string[] split = settingName.Split('_');
            var documentNameParts = split.Skip(2).Take(split.Length - 3);
            return string.Join("_", documentNameParts.ToArray());
        }

        private static Setting GetSelectTemplate(string module, string transformName)
        {
            Setting template = Setting.GetTemplate();
            template.Name = GetSettingName(module, transformName);

            return template;
        }

        /// <summary>
        /// Gets the setting's name from a module and document's name
        /// </summary>
        /// <param name="module">Name of the module.</param>
        /// <param name="documentName">Name of the document.</param>
        /// <returns>Setting name</returns>
        public static string GetSettingName(string module, string documentName)
        {
            // Invariant culture keeps the name the same in every locale. Module "SALES" and
            // document "TICKET" give "PRINT_SALES_TICKET_XSL".
            return string.Format(CultureInfo.InvariantCulture,
                XSL_FORMAT, module, documentName);
        }

        private static Setting LoadSetting([NotNull] IApplicationCredentials credentials,
            IDataAccess dataAccess, [NotNull] Setting template)
        {
            Setting retVal = null;
            Exception error = null;

            // The callbacks write captured locals that are read after the wait. When several
            // settings match, only the first is kept.
            Action<IEnumerable<Setting>> onSuccess = settings => retVal = settings.FirstOrDefault();
            Action<Exception> onError = err => error = err;

            using (WaitHandle waitHandle = new EventWaitHandleProvider().GetItem(EventResetMode.ManualReset, false))
            {
                dataAccess.SelectCompleted += new SelectContext<Setting>(waitHandle,
                    onSuccess, onError).OnEvent;
                dataAccess.SelectAsync(credentials, template.AsEnumerable(), Type.EmptyTypes);
                // The wait handle is given to SelectContext, and WaitOne blocks without a timeout
                // until it is set. The results must therefore be in place before the checks below
                // run.
                waitHandle.WaitOne();
            }

            // A reported error takes precedence over a missing result and is rethrown. When
            // nothing matches, an InvalidOperationException names the document, taken back from
            // the setting name.
            if (error != null)
            {
                throw error;
            }

            if (retVal == null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "Print layout not found for '{0}'", GetDocumentName(template.Name)));
            }

            return retVal;
        }

        private static Stream LoadTransformData([NotNull] IApplicationCredentials credentials,
            IDataAccess dataAccess, string module, string transformName)
        {
            Setting template = GetSelectTemplate(module, transformName);

            var transformSetting = LoadSetting(credentials, dataAccess, template);

            return transformSetting.GetValueAsStream();
        }
    }
}
