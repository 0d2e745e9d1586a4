/*
 * Runs as an extension of the modules session. Attach makes the session its parent, and it is
 * reached afterward as Session, which is null when no session is attached. Creating the view reads
 * the session's current user for the name and signature image and flattens every module manager's
 * Usages into the citation-number list. The view's Changed event writes the image back to the
 * user's Signature as PNG bytes and saves the user locally. The only tool button switches the
 * session to a fresh summary-items controller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
using Vellalor.digiTICKET.Modules.Profiles.Views;
using Vellalor.digiTICKET.Modules.SummaryItems.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Modules.Profiles.Controllers
{
	/// <summary>
	/// The signed-in officer's profile page.
	/// </summary>
	public interface IProfile : INestedController
	{
	}

	/// <summary>
	/// Shows the officer's name, the citation numbers left in each module, and the officer's
	/// signature, which is saved locally when it is drawn again.
	/// </summary>
	public class Profile : HeaderVisualController<ProfileView>, IProfile, IExtension<IModulesSession>
	{
		/// <summary>
		/// Null when the owner is not a modules session, including after Detach.
		/// </summary>
		private IModulesSession Session
		{
			get { return Owner as IModulesSession; }
		}

		void IExtension<IModulesSession>.Attach(IModulesSession owner)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");
			SetParent(owner);
		}

		void IExtension<IModulesSession>.Detach(IModulesSession owner)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");
			// Detach clears the parent, so Session is null from then on.
			SetParent(null);
		}

		protected override bool TryCreateHeader(ViewContext context, out Control result)
		{
			result = null;
			return false;
		}

		protected override bool TryCreateToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
		{
			// The page's one tool returns the session to a new summary list, as a closed module does.
			result = new[] { VisualToolItemFactory.CreateButton(context, null, "Back", new DelegateCommand(() =>
				Session.SelectedController = Session.Extensions.Clone<IModulesSession, ISummaryItems>()), true) };
			// Returning true with the one-button array replaces any default tool-bar items.
			return true;
		}

		protected override bool TryCreateView(ViewContext context, out ProfileView result)
		{
			var officer = Session.CurrentUser;
			result = new ProfileView(context)
			{
				CurrentUserName = officer.FullName,
				CitationNumbersItemsSource = Session.ModuleManagers.SelectMany(x => x.Usages).ToArray()
			};
			// The memory stream is left open because GDI+ needs the source stream for as long as
			// the image lives.
			if (officer.HasSignature && officer.Signature.Value != null)
				result.Image = Image.FromStream(new MemoryStream(officer.Signature.Value));
			result.Changed += OnViewChanged;
			return true;
		}

		protected override void DestroyView(ProfileView value)
		{
			value.Changed -= OnViewChanged;
			base.DestroyView(value);
		}

		private void OnViewChanged(object sender, EventArgs e)
		{
			try
			{
				var image = ((ProfileView)sender).Image;
				var officer = Session.CurrentUser;
				// A user without a signature gets a new Signature object before the first drawing
				// is stored.
				if (officer.Signature == null)
					officer.Signature = new Signature();
				// A cleared drawing keeps the Signature object and sets its bytes to null.
				if (image == null)
					officer.Signature.Value = null;
				else
					using (var stream = new MemoryStream())
					{
						image.Save(stream, ImageFormat.Png);
						officer.Signature.Value = stream.ToArray();
					}
				// Only this user is saved, and the save is local.
				LocalDataAccess.Save(officer.AsEnumerable());
			}
			catch (Exception ex)
			{
				// A failure while encoding or saving goes to the handler and is not raised into
				// the view's event.
				ExceptionHandler.Handle(ex);
			}
		}
	}
}
