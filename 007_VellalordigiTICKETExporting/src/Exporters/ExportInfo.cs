/*
 * Carries the items, credentials and callbacks for one export, and lets a follow-on exporter take
 * over an export started by another. The chaining constructor passes along the item sequences and
 * delegates, and makes the previous exporting exporter the new originating one. ActualExportItems
 * applies the inclusion filter for the current exporting exporter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Configuration;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;

namespace Vellalor.digiTICKET.Exporting.Exporters
{
    public class ExportInfo<T>
    {
        public IEnumerable<T> ActualExportItems
        {
            get
            {
                // The filter runs lazily on each enumeration and reads ExportingExporter at that
                // time. With no delegate, every item in AllExportItems is returned.
                return IncludedInExportDelegate != null
                           ? AllExportItems.Where(x => IncludedInExportDelegate(ExportingExporter, x))
                           : AllExportItems;
            }
        }

        public IEnumerable<T> AllExportItems { get; set; }
        public IApplicationUserCredentials Credentials { get; set; }
        public IExporter ExportingExporter { get; set; }
        public Func<IExporter, T, bool> IncludedInExportDelegate { get; set; }
        public Action<IExporter, IEnumerable<T>> MarkItemAsExportedDelegate { get; set; }
        public IExporter OriginatingExporter { get; set; }
        public IEnumerable<T> SelectedItems { get; set; }

        public ExportInfo()
        {
        }

        public ExportInfo(IExporter exporter)
        {
            OriginatingExporter = exporter;
            ExportingExporter = exporter;
        }

        public ExportInfo(ExportInfo<T> originatingExportInfo, IExporter exportingExporter)
        {
            // The handing-over exporter becomes the origin, so each step of a chain records only
            // its immediate predecessor.
            OriginatingExporter = originatingExportInfo.ExportingExporter;
            ExportingExporter = exportingExporter;

            Credentials = originatingExportInfo.Credentials;
            SelectedItems = originatingExportInfo.SelectedItems;
            AllExportItems = originatingExportInfo.AllExportItems;
            MarkItemAsExportedDelegate = originatingExportInfo.MarkItemAsExportedDelegate;
            IncludedInExportDelegate = originatingExportInfo.IncludedInExportDelegate;
        }
    }
}
