/*
 * Paint arguments for Metro handlers. ClipRectangle and Graphics read through to the wrapped
 * PaintEventArgs, and Handled is a flag a handler can set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
	public class MetroPaintEventArgs : EventArgs, IDisposable
	{
		#region Constructors (1)

		internal MetroPaintEventArgs([NotNull] PaintEventArgs args)
		{
			if (args == null)
				throw new ArgumentNullException("args");

			_Args = args;
		}

		#endregion

		#region Properties (2)

		public Rectangle ClipRectangle
		{
			get { return _Args.ClipRectangle; }
		}

		public Graphics Graphics
		{
			get { return _Args.Graphics; }
		}

		public bool Handled { get; set; }

		#endregion

		#region Methods (2)

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposing only drops the wrapped reference and does not dispose the Graphics. Reading
		/// ClipRectangle or Graphics afterwards throws NullReferenceException.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				_Args = null;
		}

		#endregion

		#region Fields (1)

		private PaintEventArgs _Args;

		#endregion
	}
}
