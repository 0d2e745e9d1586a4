/*
 * Converts points and rectangles between a Metro component's own space, its parent's space, screen
 * coordinates and the space of an enclosing window, and walks the component tree along MetroParent
 * links upward and child renderer lists downward. Parent space differs from client space only by
 * the component's Location offset. Screen conversions add a step through the parent's
 * PointToScreen or PointToClient, so each one is an offset step plus a parent step in a fixed
 * order. The tree walks feed IsNonClient and the window-relative conversions, which search the
 * ancestor chain for a component that owns a window handle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Native;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	internal static class MetroComponentHelper
	{
		#region Methods

		/// <summary>
		/// The RDW flags mark the rectangle invalid and include the window frame, so the non-client
		/// part inside r is repainted along with the client part.
		/// </summary>
		public static void InvalidateNc(this IntPtr hWnd, Rectangle r)
		{
			Win32.RedrawWindow(hWnd, r, RDW.INVALIDATE | RDW.FRAME);
		}
		public static void ClientToParent([NotNull] IMetroComponent value, ref Point p)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			// Adds Location because client coordinates are relative to the component's top-left
			// corner in its parent; e.g. Location (10,20) turns (3,4) into (13,24).
			p.Offset(value.Location);
		}
		public static Point ClientToParent([NotNull] IMetroComponent value, Point p)
		{
			ClientToParent(value, ref p);
			return p;
		}
		public static void ClientToParent([NotNull] IMetroComponent value, ref Rectangle r)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			r.Offset(value.Location);
		}
		public static Rectangle ClientToParent([NotNull] IMetroComponent value, Rectangle r)
		{
			ClientToParent(value, ref r);
			return r;
		}
		public static void ClientToScreen([NotNull] IMetroComponent value, ref Point p)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			// Order matters: the Location offset is added first to reach parent space, then the
			// parent maps that point to the screen.
			ClientToParent(value, ref p);
			ParentToScreen(value, ref p);
		}
		public static Point ClientToScreen([NotNull] IMetroComponent value, Point p)
		{
			ClientToScreen(value, ref p);
			return p;
		}
		public static void ClientToScreen([NotNull] IMetroComponent value, ref Rectangle r)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			ClientToParent(value, ref r);
			ParentToScreen(value, ref r);
		}
		public static Rectangle ClientToScreen([NotNull] IMetroComponent value, Rectangle r)
		{
			ClientToScreen(value, ref r);
			return r;
		}
		public static IEnumerable<IMetroComponent> GetAncestors([NotNull] IMetroComponent value)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			IMetroComponent c = value;
			// Yields parents from nearest to farthest, excluding value itself; a component with no
			// MetroParent yields nothing.
			while ((c = c.MetroParent) != null)
				yield return c;
		}
		public static IEnumerable<IMetroComponent> GetAncestorsAndSelf([NotNull] IMetroComponent value)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			yield return value;
			foreach (var o in GetAncestors(value))
				yield return o;
		}
		/// <summary>
		/// Depth-first preorder: each child is yielded before its own subtree, and client children
		/// come before non-client ones. The first and third flags only choose which child lists of
		/// value itself are followed; every deeper level uses the subsequent flags for its own
		/// lists and below. The cast to IMetroRendered is unchecked, so value must implement it
		/// whenever includeClient is true.
		/// </summary>
		private static IEnumerable<IMetroComponent> GetDescendants([NotNull] IMetroComponent value,
			bool includeClient, bool subsequentIncludeClient,
			bool includeNonClient, bool subsequentIncludeNonClient)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			if (includeClient)
				foreach (IMetroComponent o in ((IMetroRendered)value).ChildRenderers)
				{
					yield return o;
					foreach (var p in GetDescendants(o, subsequentIncludeClient, subsequentIncludeClient,
						subsequentIncludeNonClient, subsequentIncludeNonClient))
						yield return p;
				}
			if (includeNonClient)
			{
				// Only components implementing IMetroNcComponent have non-client children; others
				// contribute nothing here.
				var v = value as IMetroNcComponent;
				if (v != null)
					foreach (IMetroComponent o in v.ChildNcRenderers)
					{
						yield return o;
						foreach (var p in GetDescendants(o, subsequentIncludeClient, subsequentIncludeClient,
							subsequentIncludeNonClient, subsequentIncludeNonClient))
							yield return p;
					}
			}
		}
		public static bool IsNonClient([NotNull] IMetroComponent value)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			bool isNonClient = false;
			IMetroComponent component = value, parent;
			while ((parent = component.MetroParent) != null)
			{
				// Stops at the first ancestor that is a Control or IWin32Window. Its direct client
				// children are skipped while its non-client children and everything below them are
				// searched, so value counts as non-client when it sits anywhere under that host's
				// non-client list. With no such ancestor the result stays false.
				if (parent is Control || parent is IWin32Window)
				{
					isNonClient = GetDescendants(parent, false, true, true, true).Contains(value);
					break;
				}
				component = parent;
			}
			return isNonClient;
		}
		public static void ParentToClient([NotNull] IMetroComponent value, ref Point p)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			Point l = value.Location;
			// Subtracts Location, the inverse of ClientToParent.
			p.Offset(-l.X, -l.Y);
		}
		public static Point ParentToClient([NotNull] IMetroComponent value, Point p)
		{
			ParentToClient(value, ref p);
			return p;
		}
		public static void ParentToClient([NotNull] IMetroComponent value, ref Rectangle r)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			Point l = value.Location;
			r.Offset(-l.X, -l.Y);
		}
		public static Rectangle ParentToClient([NotNull] IMetroComponent value, Rectangle r)
		{
			ParentToClient(value, ref r);
			return r;
		}
		public static void ParentToScreen([NotNull] IMetroComponent value, ref Point p)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			// Requires value to have a MetroParent, whose PointToScreen maps from parent space.
			p = value.MetroParent.PointToScreen(p);
		}
		public static Point ParentToScreen([NotNull] IMetroComponent value, Point p)
		{
			ParentToScreen(value, ref p);
			return p;
		}
		public static void ParentToScreen([NotNull] IMetroComponent value, ref Rectangle r)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			// Only the location is mapped; the size is kept.
			r.Location = value.MetroParent.PointToScreen(r.Location);
		}
		public static Rectangle ParentToScreen([NotNull] IMetroComponent value, Rectangle r)
		{
			ParentToScreen(value, ref r);
			return r;
		}
		public static void ScreenToClient([NotNull] IMetroComponent value, ref Point p)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			// Reverse order of ClientToScreen: screen to parent first, then the Location offset is
			// removed.
			ScreenToParent(value, ref p);
			ParentToClient(value, ref p);
		}
		public static Point ScreenToClient([NotNull] IMetroComponent value, Point p)
		{
			ScreenToClient(value, ref p);
			return p;
		}
		public static void ScreenToClient([NotNull] IMetroComponent value, ref Rectangle r)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			ScreenToParent(value, ref r);
			ParentToClient(value, ref r);
		}
		public static Rectangle ScreenToClient([NotNull] IMetroComponent value, Rectangle r)
		{
			ScreenToClient(value, ref r);
			return r;
		}
		public static void ScreenToParent([NotNull] IMetroComponent value, ref Point p)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			p = value.MetroParent.PointToClient(p);
		}
		public static Point ScreenToParent([NotNull] IMetroComponent value, Point p)
		{
			ScreenToParent(value, ref p);
			return p;
		}
		public static void ScreenToParent([NotNull] IMetroComponent value, ref Rectangle r)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			// RectangleToClient maps the whole rectangle into the parent's space.
			r = value.MetroParent.RectangleToClient(r);
		}
		public static Rectangle ScreenToParent([NotNull] IMetroComponent value, Rectangle r)
		{
			ScreenToParent(value, ref r);
			return r;
		}
		/// <summary>
		/// Returns false for null, for a disposed Control, for a component that is neither Control
		/// nor IWin32Window, or when the handle is zero.
		/// </summary>
		public static bool TryGetHandle(IMetroComponent value, out IntPtr result)
		{
			result = IntPtr.Zero;
			if (value != null)
			{
				var c = value as Control;
				if (c != null)
				{
					if (!c.IsDisposed)
						result = c.Handle;
				}
				else
				{
					var w = value as IWin32Window;
					if (w != null)
						result = w.Handle;
				}
			}
			return result != IntPtr.Zero;
		}
		public static void WindowToClient([NotNull] IMetroComponent value, IntPtr hWnd, ref Point p)
		{
			bool found = false;
			Stack<IMetroComponent> path = new Stack<IMetroComponent>();
			IntPtr handle;
			// Walks upward from value itself, stacking each component until one whose handle
			// equals hWnd; that window component is not stacked, so its own offset is never
			// removed.
			foreach (var component in GetAncestorsAndSelf(value))
			{
				if (TryGetHandle(component, out handle) && handle == hWnd)
				{
					found = true;
					break;
				}
				path.Push(component);
			}
			// Thrown when no component up the chain has hWnd as its handle.
			if (!found)
				throw new InvalidOperationException();
			// Pops from the component just below the window down to value, subtracting each
			// Location; e.g. child A at (5,5) in the window and value at (2,3) in A turn (10,10)
			// into (5,5), then (3,2).
			while (path.Count > 0)
				ParentToClient(path.Pop(), ref p);
		}
		public static Point WindowToClient([NotNull] IMetroComponent value, IntPtr hWnd, Point p)
		{
			WindowToClient(value, hWnd, ref p);
			return p;
		}
		public static void WindowToParent([NotNull] IMetroComponent value, IntPtr hWnd, ref Point p)
		{
			bool found = false;
			Stack<IMetroComponent> path = new Stack<IMetroComponent>();
			IntPtr handle;
			// Starts at the parent, so value's own Location is never subtracted and the result is
			// in value's parent space; if the parent is the window, p comes back unchanged.
			foreach (var component in GetAncestors(value))
			{
				if (TryGetHandle(component, out handle) && handle == hWnd)
				{
					found = true;
					break;
				}
				path.Push(component);
			}
			if (!found)
				throw new InvalidOperationException();
			while (path.Count > 0)
				ParentToClient(path.Pop(), ref p);
		}
		public static Point WindowToParent([NotNull] IMetroComponent value, IntPtr hWnd, Point p)
		{
			WindowToParent(value, hWnd, ref p);
			return p;
		}
		#endregion
	}
}
