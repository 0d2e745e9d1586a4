/*
 * Controller for a page holding an importer's view and an exporter's view over the imported
 * sessions, plus a Back tool that raises Closed. The exporter is built in the constructor from
 * this provider and the session collection, and the provider owns it. The exporter's view is
 * created and destroyed along with the page's view, and the exporter itself is disposed with the
 * controller. The importer list is fixed at construction, and only the first importer that is a
 * visual controller gets its view shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviderManagers.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Exporting.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Views;
using Vellalor.digiTICKET.Utilities.Commanding;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Controllers
{
	/// <summary>
	/// The imported data page of the session: the view of an importer that shows one on top, the
	/// imported sessions (tree and properties, with Export) below.
	/// </summary>
	internal class ModuleDataProvider : HeaderVisualController<ModuleDataProviderView>, IModuleDataProvider
	{
		/// <summary>
		/// Created and disposed by this controller alone.
		/// </summary>
		private readonly ModuleDataExporter _Exporter;

		public ModuleDataProvider(IModuleDataProviderManager manager, IEnumerable<IModuleDataImporter> importers, ImportedSessionCollection sessions)
			: base(manager.Session)
		{
			Manager = manager;
			// Copies the importers into an array, so later changes to the passed sequence do not
			// affect this page.
			Importers = importers.ToArray();
			_Exporter = new ModuleDataExporter(this, sessions);
		}

		public event EventHandler Closed;

		public bool CanClose
		{
			get { return true; }
		}

		public IModuleDataExporter Exporter
		{
			get { return _Exporter; }
		}

		public IEnumerable<IModuleDataImporter> Importers { get; private set; }

		public IModuleDataProviderManager Manager { get; private set; }

		public void Close()
		{
			var handler = Closed;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		protected override bool TryCreateView(ViewContext context, out ModuleDataProviderView result)
		{
			result = new ModuleDataProviderView { Dock = DockStyle.Fill };
			Control view;
			// The export view is attached only when the exporter supplies one.
			if (((IVisualController)_Exporter).TryGetOrCreateView(context, out view))
				result.ExportView = view;
			// Importers that are not visual controllers are skipped; at most one import view is
			// shown.
			var importer = Importers.OfType<IVisualController>().FirstOrDefault();
			if (importer != null && importer.TryGetOrCreateView(context, out view))
				result.ImportView = view;
			// The page is made even when neither the import view nor the export view could be
			// created.
			return true;
		}

		protected override void DestroyView(ModuleDataProviderView value)
		{
			// Both views are detached from the page before the exporter's view is destroyed and
			// the page itself goes.
			value.ExportView = null;
			value.ImportView = null;
			((IVisualController)_Exporter).TryDestroyView();
			base.DestroyView(value);
		}

		protected override bool TryCreateHeader(ViewContext context, out Control result)
		{
			result = null;
			// The page has no header.
			return false;
		}

		protected override bool TryCreateToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
		{
			// The page's one tool closes it; the session then returns to a new summary list.
			result = new[] { VisualToolItemFactory.CreateButton(context, null, "Back", new DelegateCommand(Close), true) };
			return true;
		}

		protected override void Dispose(bool disposing)
		{
			// The exporter is disposed only on an explicit Dispose, before the base class releases
			// its own resources.
			if (disposing)
				_Exporter.Dispose();
			base.Dispose(disposing);
		}
	}
}
