using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;

namespace System.Windows.Forms
{
	/// <summary> 
	/// Represents a Windows progress bar control. 
	/// </summary>
	[DefaultProperty(nameof(Value))]
	[Description("")]
	public class ProgressBarCF : Control
	{
		#region Declarations

		/// <summary>
		/// Defines the block size multiplier based on the bounds height.
		/// </summary>
		private const Single BLOCK_SIZE_FACTOR = 0.6666667f;

		/// <summary>
		/// Defines the spacing between blocks.
		/// </summary>
		private const Int32 BLOCK_PADDING = 2;

		/// <summary>
		/// Defines the minimum size of the control.
		/// </summary>
		private System.Drawing.Size _MinimumSize;

		/// <summary>
		/// Defines the maximum size of the control.
		/// </summary>
		private System.Drawing.Size _MaximumSize;

		/// <summary>
		/// Defines the control automatically changes sizes based on content.
		/// </summary>
		private Boolean _AutoSize;

		/// <summary>
		/// Defines the visibility state of the control.
		/// </summary>
		private Boolean _Visible = true;

		/// <summary>
		/// Defines the maximum value of the range of the control.
		/// </summary>
		private Int32 _Maximum = 100;

		/// <summary>
		/// Defines the minimum value of the range of the control.
		/// </summary>
		private Int32 _Minimum = 0;

		/// <summary>
		/// Defines the number of values to increment on each step.
		/// </summary>
		private Int32 _Step = 10;

		/// <summary>
		/// Defines the speed of the marquee animation on each step.
		/// </summary>
		private Int32 _MarqueeAnimationSpeed = 100;

		/// <summary>
		/// Defines the value of the control.
		/// </summary>
		private Int32 _Value = 0;

		/// <summary>
		/// Defines the direction of the content of a control will be drawn.
		/// </summary>
		private Boolean _RightToLeftLayout;

		/// <summary>
		/// Defines the direction of a caption will be drawn on right side.
		/// </summary>
		private RightToLeft _RightToLeft;

		/// <summary>
		/// Defines the default foreground color.
		/// </summary>
		private Color _DefaultForeColor = SystemColors.Highlight;

		/// <summary>
		/// Defines the current state of the progress bar.
		/// </summary>
		private ProgressBarStyle _Style = ProgressBarStyle.Blocks;

		/// <summary>
		/// Defines the color to be used for surrounding the control.
		/// </summary>
		private Color _BorderColor = SystemColors.WindowFrame;

		/// <summary>
		/// Defines the current value when using the marquee style.
		/// </summary>
		private Int32 _MarqueeValue = 0;

		/// <summary>
		/// Defines the timer responsible for the movement of the highlighted area on the
		/// marquee style.
		/// </summary>
		private Timer _MarqueeTimer;

		/// <summary>
		/// Defines the cached brushes.
		/// </summary>
		private System.Collections.Generic.IList<System.Drawing.Brush> _CachedBrushes;

		/// <summary>
		/// Defines the cached pens.
		/// </summary>
		private System.Collections.Generic.IList<System.Drawing.Pen> _CachedPens;

		private Padding _Margin;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ProgressBarCF" />
		/// class.
		/// </summary>
		public ProgressBarCF() : base()
		{
			this.ForeColor = this._DefaultForeColor;
			this.BackColor = SystemColors.Control;
			this._CachedBrushes = new System.Collections.Generic.List<Brush>();
			this._CachedPens = new System.Collections.Generic.List<Pen>();
		}

		/// <summary>
		/// Occurs when the algorithm for the size of the control has changed.
		/// </summary>
		/// <event cref="AutoSizeChanged" />
		public event System.EventHandler AutoSizeChanged;

		/// <summary>
		/// Occurs when the minimum size of the control is changed.
		/// </summary>
		private void OnMinimumSizeChanged()
		{
			this.Invalidate();
		}

		/// <summary>
		/// Occurs when the maximum size of the control is changed.
		/// </summary>
		private void OnMaximumSizeChanged()
		{
			this.Invalidate();
		}

		/// <summary>
		/// Occurs the auto size value of the control is changed.
		/// </summary>
		/// <param name="e">
		/// An empty arguments specified with event.
		/// </param>
		protected virtual void OnAutoSizeChanged(EventArgs e)
		{
			this.AutoSizeChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs the visibility of the control is changed.
		/// </summary>
		public event System.EventHandler VisibleChanged;

		/// <summary>
		/// Occurs the visibility property of the control is changed.
		/// </summary>
		/// <param name="e">
		/// An empty arguments specified with event.
		/// </param>
		protected virtual void OnVisibleChanged(EventArgs e)
		{
			this.VisibleChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs when the font of the control is changed.
		/// </summary>		
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event System.EventHandler FontChanged;

		/// <summary>
		/// Occurs when the padding of the control is changed.
		/// </summary>		
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public event System.EventHandler PaddingChanged;

		/// <summary>
		/// Occurs when the paint of background image of the control is changed.
		/// </summary>
		/// <param name="e">
		/// The event data containing the required <see cref="PaintEventArgs" />
		/// to draw an image.
		/// </param>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// The background is always cleared to the system control colour, regardless of
			// BackColor. BackColor is used only when blending the marquee fades.
			e.Graphics.Clear(SystemColors.Control);
		}

		/// <summary>
		/// Occurs when the paint of content of the control is changed.
		/// </summary>
		/// <param name="e">
		/// The event data containing the required <see cref="PaintEventArgs" />
		/// to draw a content of the control.
		/// </param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The border is drawn as four separate lines, each offset inward by half the system
			// border width so the pen stroke falls inside the client area. The progress area is
			// then inset by twice that width, leaving a gap between border and fill.
			Rectangle bounds = this.ClientRectangle;

			Size borderSize = SystemInformation.BorderSize;
			Size borderHalfSize = new Size(borderSize.Width / 2, borderSize.Height / 2);

			// The pen is created once and kept for the control's lifetime. It is disposed only in
			// Dispose, so its colour and width are fixed at the first paint.
			if (this._CachedPens.Count == 0)
			{
				this._CachedPens.Add(new Pen(this._BorderColor, borderSize.Width));
			}

			Pen pen = this._CachedPens[0];

			e.Graphics.DrawLine(pen, bounds.Left + borderHalfSize.Width, bounds.Top, bounds.Left + borderHalfSize.Width, bounds.Bottom);
			e.Graphics.DrawLine(pen, bounds.Left, bounds.Top + borderHalfSize.Height, bounds.Right, bounds.Top + borderHalfSize.Height);

			e.Graphics.DrawLine(pen, bounds.Right - borderHalfSize.Width, bounds.Top, bounds.Right - borderHalfSize.Width, bounds.Bottom);
			e.Graphics.DrawLine(pen, bounds.Left, bounds.Bottom - borderHalfSize.Height, bounds.Right, bounds.Bottom - borderHalfSize.Height);

			Rectangle progressBounds = Rectangle.FromLTRB(
				bounds.Left + borderSize.Width * 2,
				bounds.Top + borderSize.Height * 2,
				bounds.Right - borderSize.Width * 2,
				bounds.Bottom - borderSize.Height * 2);

			// Marquee mode paints from the animated position instead of Value, so Value is left
			// untouched while the highlight moves. Example: Minimum 0, Maximum 100, value 25 gives
			// percentage 0.25.
			Int32 value = this._Style == ProgressBarStyle.Marquee ? this._MarqueeValue : this._Value;
			Single percentage = ((Single)value - (Single)this._Minimum) / ((Single)this._Maximum - (Single)this._Minimum);

			DrawProgress(e.Graphics, progressBounds, this._Style, percentage, this.ForeColor, this.BackColor, this._CachedBrushes);
		}

		/// <summary>
		/// Occurs the padding value of the control is changed.
		/// </summary>
		/// <param name="e">
		/// An empty arguments specified with event.
		/// </param>
		public void OnPaddingChanged(EventArgs e)
		{
			PaddingChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs the right-to-left value of the control is changed.
		/// </summary>
		/// <param name="e">
		/// An empty arguments specified with event.
		/// </param>
		private void OnRightToLeftChanged(EventArgs e)
		{
			this.RightToLeftChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs the step value of the control is changed.
		/// </summary>
		/// <param name="value">
		/// The value to set to a progress bar's step.
		/// </param>
		private void OnStepChanged(Int32 value)
		{
		}		

		/// <summary>
		/// Occurs the value of the control is changed.
		/// </summary>
		private void OnValueChanged()
		{
			this.Invalidate();
		}

		/// <summary>
		/// Occurs the maximum animation speed value of the control is changed.
		/// </summary>
		/// <param name="value">
		/// The value indicates the new value of the maximum animation speed
		/// value.
		/// </param>
		private void OnMarqueeAnimationSpeedChanged(Int32 value)
		{
			// The interval is applied immediately only while a marquee timer exists. Otherwise it
			// takes effect at the next StartMarquee.
			if (this._MarqueeTimer != null)
			{
				if (value > 0)
				{
					this._MarqueeTimer.Interval = value;
				}

				this._MarqueeTimer.Enabled = value > 0;
			}
		}

		/// <summary>
		/// Occurs the maximum value of the control is changed.
		/// </summary>
		/// <param name="value">
		/// The value indicates the new value of the maximum value.
		/// </param>
		private void OnMaximumChanged(Int32 value)
		{
			// This keeps Minimum <= Maximum by moving Minimum down to the new Maximum. Value is
			// then clamped to the new top. Example: Minimum 50 and Value 80 with Maximum set to 40
			// give Minimum 40 and Value 40.
			if (this._Minimum > value)
			{
				this._Minimum = value;
			}

			if (this._Value > this._Maximum)
			{
				this._Value = this._Maximum;
			}

			this.Invalidate();
		}

		/// <summary>
		/// Occurs the minimum value of the control is changed.
		/// </summary>
		/// <param name="value">
		/// The value indicates the new value of the minimum value.
		/// </param>
		private void OnMinimumChanged(Int32 value)
		{
			// This mirrors OnMaximumChanged by pushing Maximum up when needed and raising Value to
			// at least the new Minimum.
			if (this._Maximum < value)
			{
				this._Maximum = value;
			}

			if (this._Value < this._Minimum)
			{
				this._Value = this._Minimum;
			}
	
			this.Invalidate();	
		}

		/// <summary>
		/// Occurs the font of the control is changed.
		/// </summary>
		/// <param name="e">
		/// An empty arguments specified with event.
		/// </param>
		private void OnFontChanged(EventArgs e)
		{
			this.FontChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs the style of a progress bar is changed.
		/// </summary>
		/// <param name="oldValue">
		/// Specifies the old value of a progress bar's style.
		/// </param>
		/// <param name="newValue">
		/// Specifies the new value of a progress bar's style.
		/// </param>
		private void OnStyleChanged(ProgressBarStyle oldValue, ProgressBarStyle newValue)
		{
			// Each style fills the brush cache with a different layout. Blocks and Continuous
			// store one solid brush, while Marquee stores barSpacing blended brushes followed by
			// the solid one. The cache must be emptied here so the new style rebuilds its own
			// layout.
			ClearCachedObjects(this._CachedBrushes);

			// The old timer is stopped before a new one is started. StartMarquee does nothing
			// while a timer exists, so this order matters.
			if (oldValue == ProgressBarStyle.Marquee)
			{
				this.StopMarquee();
			}

			if (newValue == ProgressBarStyle.Marquee)
			{
				this.StartMarquee();
			}

			this.Invalidate();
		}

		/// <summary>
		/// Occurs the style of a progress bar is changed.
		/// </summary>
		/// <param name="e">
		/// An empty arguments specified with event.
		/// </param>
		protected virtual void OnStyleChanged(EventArgs e)
		{
			this.StyleChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs the marquee state of the progress bar is changed.
		/// </summary>
		private void StartMarquee()
		{
			// A second call while the timer is running is ignored. The position only resets to
			// zero when a new timer is created.
			if (this._MarqueeTimer == null)
			{
				this._MarqueeTimer = new Timer() {
					Interval = Math.Max(this._MarqueeAnimationSpeed, 1),
					Enabled = this._MarqueeAnimationSpeed > 0
				};

				this._MarqueeTimer.Tick += OnMarqueeIncrement;
				this._MarqueeValue = 0;
			}
		}

		/// <summary>
		/// Each tick moves the highlight by a tenth of the range, truncated toward zero. Example:
		/// range 0..100 gives a step of 10, and 110 wraps to 110 % 100 + 0 = 10. A range narrower
		/// than 10 gives a step of 0, so the highlight stays put.
		/// </summary>
		void OnMarqueeIncrement(object sender, EventArgs e)
		{
			Int32 step = (Int32)((this._Maximum - this._Minimum) * 0.1);

			this._MarqueeValue += step;

			if (this._MarqueeValue > this._Maximum)
			{
				_MarqueeValue = (_MarqueeValue % this._Maximum) + this._Minimum;
			}

			this.Invalidate();
		}

		/// <summary>
		/// Occurs the marquee state of the progress bar is changed.
		/// </summary>
		private void StopMarquee()
		{
			// The handler is detached and the timer disposed before the field is cleared, so a
			// disposed timer can no longer raise ticks on this control. The position is reset so
			// the next start begins at zero.
			if (this._MarqueeTimer != null)
			{
				this._MarqueeTimer.Enabled = false;
				this._MarqueeTimer.Tick -= OnMarqueeIncrement;

				this._MarqueeTimer.Dispose();
				this._MarqueeTimer = null;
				this._MarqueeValue = 0;
			}
		}

		/// <summary>
		/// Occurs the back color of the control is changed.
		/// </summary>
		/// <param name="e">
		/// An empty arguments specified with event.
		/// </param>
		protected void OnBackColorChanged(EventArgs e)
		{
			// The cached brushes hold colours blended from ForeColor and BackColor, so any colour
			// change must drop them. The next paint rebuilds them.
			ClearCachedObjects(this._CachedBrushes);
			this.BackColorChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs the fore color of the control is changed.
		/// </summary>
		/// <param name="e">
		/// An empty arguments specified with event.
		/// </param>
		protected void OnForeColorChanged(EventArgs e)
		{
			ClearCachedObjects(this._CachedBrushes);
			this.ForeColorChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs the right-to-left layout is changed.
		/// </summary>
		/// <param name="e">
		/// An empty arguments specified with event.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual void OnRightToLeftLayoutChanged(EventArgs e)
		{
			this.RightToLeftLayoutChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Occurs the size of the control is changed.
		/// </summary>
		/// <param name="e">
		/// An empty arguments specified with event.
		/// </param>
		protected override void OnResize(EventArgs e)
		{
			// The marquee gradient width depends on the control width, so resizing in that style
			// invalidates the cached brushes. The other styles use one brush that does not depend
			// on size.
			if (this._Style == ProgressBarStyle.Marquee)
			{
				ClearCachedObjects(this._CachedBrushes);
			}

			base.OnResize(e);
		}

		/// <summary>
		/// Occurs the handle of the control is created.
		/// </summary>
		/// <param name="e">
		/// An empty arguments specified with event.
		/// </param>
		protected override void OnHandleCreated(EventArgs e)
		{
			// The marquee timer is tied to the window handle. It is started here and stopped when
			// the handle is destroyed, so no ticks fire without a window to invalidate.
			base.OnHandleCreated(e);

			if (this._Style == ProgressBarStyle.Marquee)
			{
				this.StartMarquee();
			}
		}

		/// <summary>
		/// Occurs the handle of the control is destroyed.
		/// </summary>
		/// <param name="e">
		/// An empty arguments specified with event.
		/// </param>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			if (this._Style == ProgressBarStyle.Marquee)
			{
				this.StopMarquee();
			}

			base.OnHandleDestroyed(e);
		}

		/// <summary>
		/// Advances the current position of the ProgressBar by the amount of
		/// the Step property, and redraws the bar to reflect the new position.
		/// This method is the equivalent of calling the Increment() method
		/// with the value of the step property.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// Thrown when the current progress bar's style is marquee.
		/// </exception>
		public void PerformStep()
		{
			// Stepping has no meaning for an indeterminate bar, so both PerformStep and Increment
			// reject the Marquee style.
			if (this.Style == ProgressBarStyle.Marquee)
			{
				throw new InvalidOperationException();
			}

			this.Increment(this._Step);
		}

		/// <summary>
		/// Advances the current position of the progress bar by the specified
		/// amount.
		/// </summary>
		public void Increment(Int32 value)
		{
			if (this.Style == ProgressBarStyle.Marquee)
			{
				throw new InvalidOperationException();
			}

			// The new value is clamped into Minimum..Maximum before assignment, so Increment never
			// reaches the range check in the Value setter. Example: Value 95, Maximum 100 and an
			// increment of 10 give 100. A negative increment is clamped at Minimum.
			this.Value = Math.Min(Math.Max(this._Value + value, this._Minimum), this._Maximum);
		}

		/// <summary>
		/// Resets the foreground color to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetForeColor()
		{
			this.ForeColor = this._DefaultForeColor;
		}

		/// <summary>
		/// Returns a value that specifies whether the value of the
		/// foreground color should be persisted.
		/// </summary>
		/// <returns>
		/// A true if the value of the foreground color should be persisted.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal Boolean ShouldSerializeForeColor()
		{
			// Used by the designer to decide whether ForeColor is written out. It is only written
			// when it differs from the highlight-colour default.
			return this.ForeColor != this._DefaultForeColor;
		}

		/// <summary>
		/// Occurs the representation of a text of the control is changed.
		/// </summary>
		/// <returns>
		/// A string to represent the text of the control.
		/// </returns>
		public override String ToString()
		{
			return String.Format("{0}, Minimum: {1}, Maximum: {2}, Value: {3}",
				base.ToString(),
				this.Minimum.ToString(CultureInfo.CurrentCulture),
				this.Maximum.ToString(CultureInfo.CurrentCulture),
				this.Value.ToString(CultureInfo.CurrentCulture));
		}

		/// <summary>
		/// Clears the content cached.
		/// </summary>
		/// <param name="cache">
		/// The list of objects to proceed to delete.
		/// </param>
		private static void ClearCachedObjects<T>(IList<T> cache)
			where T : IDisposable
		{
			// The list is copied and emptied before its items are disposed. Later paints therefore
			// rebuild the cache instead of reusing disposed brushes or pens.
			if (cache != null && cache.Count > 0)
			{
				T[] buffer = cache.ToArray();
				cache.Clear();

				foreach (T item in buffer)
				{
					item.Dispose();
				}
			}
		}

		/// <summary>
		/// Occurs the paint of the control is triggered.
		/// </summary>
		/// <param name="graphics">
		/// The graphical device to use.
		/// </param>
		/// <param name="bounds">
		/// The rectangle area to draw the control.
		/// </param>
		/// <param name="style">
		/// The style of the progressbar.
		/// </param>
		/// <param name="percentage">
		/// The number indicates the percentage.
		/// </param>
		/// <param name="foreColor">
		/// The color of the blocks.
		/// </param>
		/// <param name="backColor">
		/// The color of the background.
		/// </param>
		/// <param name="cachedBrushes">
		/// The cached brushes.
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// This exception is produced when the given style is missing in the
		/// <see cref="ProgressBarStyle" /> enumeration.
		/// </exception>
		private static void DrawProgress(
			Graphics graphics, 
			Rectangle bounds, 
			ProgressBarStyle style,
			Single percentage,
			Color foreColor,
			Color backColor,
			IList<Brush> cachedBrushes)
		{			
			// Filled width in pixels, truncated toward zero. Example: a width of 100 at 0.47 gives
			// 47.
			Int32 width = (Int32)((bounds.Width) * percentage);

			switch (style)
			{
				case ProgressBarStyle.Blocks:

					if (width > 0)
					{
						// A single solid brush in slot 0 serves both Blocks and Continuous. It is
						// created lazily on the first paint after the cache was cleared.
						if (cachedBrushes.Count == 0)
						{
							cachedBrushes.Add(new SolidBrush(foreColor));
						}

						Boolean drawRemainder = false;

						// add drawing of the blocks
						Int32 blockWidth = (Int32)Math.Floor(bounds.Height * BLOCK_SIZE_FACTOR);
						// Each block takes blockWidth plus BLOCK_PADDING. Example: a height of 15
						// gives blockWidth 10, and a fill of 47 gives ceil(47 / 12) = 4 blocks,
						// spanning 4*10 + 3*2 = 46 pixels.
						Int32 blockCount = (Int32)Math.Ceiling((Single)width / (blockWidth + BLOCK_PADDING));
						// If the last whole block would cross the right edge, it is dropped. The
						// leftover space up to the right edge is then filled as one partial block,
						// so a full bar reaches the border.
						if (((blockCount * blockWidth) + ((blockCount - 1) * BLOCK_PADDING)) > bounds.Width)
						{
							blockCount--;
							drawRemainder = true;
						}

						for (Int32 index = 0; index < blockCount; index++)
						{
							graphics.FillRectangle(
								cachedBrushes[0],
								bounds.X + (index * (blockWidth + BLOCK_PADDING)),
								bounds.Y,
								blockWidth,
								bounds.Height);
						}

						if (drawRemainder)
						{
							Rectangle remainderBounds = Rectangle.FromLTRB(
								bounds.X + (blockCount * (blockWidth + BLOCK_PADDING)),
								bounds.Y,
								bounds.Right,
								bounds.Bottom);

							graphics.FillRectangle(cachedBrushes[0], remainderBounds);
						}
					}

					break;
				case ProgressBarStyle.Continuous:

					if (width > 0)
					{
						if (cachedBrushes.Count == 0)
						{
							cachedBrushes.Add(new SolidBrush(foreColor));
						}

						graphics.FillRectangle(cachedBrushes[0], bounds.X, bounds.Y, width, bounds.Height);
					}

					break;

				case ProgressBarStyle.Marquee:

					// The highlight covers half the width, and its outer third on each side is a
					// fade. Example: a width of 90 gives areaWidth 45, barSpacing 15 and
					// areaModulo 91, so positions wrap over 0..90.
					if (bounds.Width > 1)
					{
						Int32 areaWidth = (Int32)Math.Ceiling(bounds.Width / 2.0);
						Int32 barSpacing = (Int32)Math.Floor(areaWidth / 3.0);

						Int32 areaBeginning = (Int32)(percentage * bounds.Width);
						Int32 areaModulo = bounds.Width + 1;

						if(barSpacing > 0)
						{
							if (cachedBrushes.Count == 0)
							{
								// The brushes ramp from mostly BackColor to mostly ForeColor in
								// barSpacing equal steps. The solid ForeColor brush is appended
								// last at index barSpacing. Example: barSpacing 15 gives weights
								// 1/16 through 15/16.
								var steps = 1.0f / (barSpacing + 1);
								for (Int32 index = 0; index < barSpacing; index++)
								{
									var bluriness = steps * (index + 1);

									// Each channel is a linear blend of the two colours, clamped
									// to 0..255 before building the colour. Alpha is not carried
									// over.
									var blurredR = (Int32)Math.Min(Math.Max((foreColor.R * bluriness) + (backColor.R * (1.0f - bluriness)), 0), 255);
									var blurredG = (Int32)Math.Min(Math.Max((foreColor.G * bluriness) + (backColor.G * (1.0f - bluriness)), 0), 255);
									var blurredB = (Int32)Math.Min(Math.Max((foreColor.B * bluriness) + (backColor.B * (1.0f - bluriness)), 0), 255);

									cachedBrushes.Add(new SolidBrush(
										Color.FromArgb(
											blurredR, 
											blurredG, 
											blurredB)));
								}

								cachedBrushes.Add(new SolidBrush(foreColor));
							}

							// Each pass draws one-pixel columns: one fading in on the leading side
							// of the highlight and one fading out on the trailing side. The modulo
							// makes columns that pass the right edge continue from the left.
							for (Int32 index = 0; index < barSpacing; index++)
							{
								graphics.FillRectangle(
									cachedBrushes[index],
									bounds.X + ((bounds.Width + areaBeginning - areaWidth + index) % areaModulo), 
									bounds.Y, 
									1, 
									bounds.Height);

								graphics.FillRectangle(
									cachedBrushes[index],
									bounds.X + ((bounds.Width + areaBeginning - index) % areaModulo), 
									bounds.Y, 
									1, 
									bounds.Height);
							}
						}
						
						if (cachedBrushes.Count == 0)
						{
							cachedBrushes.Add(new SolidBrush(foreColor));
						}

						// This is the solid centre between the two fades, also wrapped by
						// areaModulo.
						Int32 areaXBeginning = (bounds.Width + areaBeginning - areaWidth + barSpacing) % areaModulo;
						Int32 areaExtraXBeginning = -1;

						Int32 innerAreaXEnding = (bounds.Width + areaBeginning - barSpacing + 1) % areaModulo;
						Int32 extraFillWidth = -1;

						Boolean drawExtra = false;
						// When the wrapped end lies before the start, the centre straddles the
						// right edge. It is then drawn as two rectangles: from the start to the
						// right edge, and from the left edge to the wrapped end.
						if (innerAreaXEnding < areaXBeginning)
						{
							extraFillWidth = innerAreaXEnding;
							innerAreaXEnding = bounds.Width;
							areaExtraXBeginning = 0;
							drawExtra = true;
						}

						// This reads index barSpacing, the solid brush. It relies on the cache
						// having been built in this style at the current width, which the clears
						// on style change and resize ensure.
						graphics.FillRectangle(
							cachedBrushes[barSpacing],
							bounds.X + areaXBeginning, 
							bounds.Y, 
							innerAreaXEnding - areaXBeginning, 
							bounds.Height);

						if (drawExtra)
						{
							graphics.FillRectangle(
								cachedBrushes[barSpacing],								
								bounds.X + areaExtraXBeginning,
								bounds.Y,
								extraFillWidth - areaExtraXBeginning,								
								bounds.Height);
						}						
					}

					break;

				default:
					// Only the three ProgressBarStyle values are drawn. Any other value cast into
					// the enum throws here during painting.
					throw new ArgumentOutOfRangeException(nameof(style));
			}
		}

		/// <summary>
		/// Releases all the resources used by this instance.
		/// </summary>
		/// <param name="disposing">
		/// Whether or not to release all managed resources. 
		/// If false, only unmanaged resources will be released
		/// </param>
		protected override void Dispose(Boolean disposing)
		{			
			// Each cache is emptied and its field set to null before base.Dispose. A repeated
			// Dispose call then skips work that was already done.
			if (this._CachedPens != null)
			{
				ClearCachedObjects(this._CachedPens);
				this._CachedPens = null;
			}

			if (this._CachedBrushes != null)
			{
				ClearCachedObjects(this._CachedBrushes);
				this._CachedBrushes = null;
			}

			// The timer is disposed here as well, because the handle may not be destroyed through
			// the normal path before disposal.
			if (this._MarqueeTimer != null)
			{
				this._MarqueeTimer.Dispose();
				this._MarqueeTimer = null;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Occurs the margin of the control is changed.
		/// </summary>
		/// <param name="e">
		/// An empty arguments specified with event.
		/// </param>
		public void OnMarginChanged(EventArgs e)
		{
			MarginChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Gets and sets the minimum size of the control.
		/// </summary>
		public virtual System.Drawing.Size MinimumSize
		{
			get
			{
				return this._MinimumSize;
			}
			set
			{
				if (this._MinimumSize != value)
				{
					this._MinimumSize = value;
					this.OnMinimumSizeChanged();
				}
			}
		}

		/// <summary>
		/// Gets and sets the maximum size of the control.
		/// </summary>
		public virtual System.Drawing.Size MaximumSize
		{
			get
			{
				return this._MaximumSize;
			}
			set
			{
				if (this._MaximumSize != value)
				{
					this._MaximumSize = value;
					this.OnMaximumSizeChanged();
				}
			}
		}

		/// <summary>
		/// Gets and sets whether or not to automatically adjust in sizes based 
		/// in the content of the object.
		/// </summary>
		public virtual Boolean AutoSize
		{
			get
			{
				return this._AutoSize;
			}
			set
			{
				// The parent is refreshed so that layout depending on this control's size is
				// redrawn. The event is raised only after the new value is stored.
				if (this.AutoSize != value)
				{
					this._AutoSize = value;

					if(this.Parent != null)
					{
						this.Parent.Refresh();
					}

					this.OnAutoSizeChanged(EventArgs.Empty);
				}
			}			
		}

		/// <summary>
		/// Gets and sets whether or not the control is displayed.
		/// </summary>
		public Boolean Visible
		{
			get
			{
				return this._Visible;
			}
			set
			{
				// The base visibility is always forwarded, even when the stored flag is unchanged.
				// The event is raised only on an actual change.
				base.Visible = value;

				if (this._Visible != value)
				{
					this._Visible = value;
					this.OnVisibleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets and sets whether or not the object may accept data dropping from the
		/// end user.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Boolean AllowDrop
		{
			get; set;
		}

		/// <summary>
		/// Gets and sets the background image of the control.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Image BackgroundImage
		{
			get; set;
		}

		/// <summary>
		/// Gets and sets the indicator of how to draw the progress bar.
		/// </summary>
		[Description("")]
		[Category("Behavior")]
		[Browsable(true)]
		[DefaultValue(ProgressBarStyle.Blocks)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public ProgressBarStyle Style
		{
			get
			{
				return this._Style;
			}
			set
			{
				if (this._Style != value)
				{
					ProgressBarStyle oldValue = this._Style;
					this._Style = value;
					this.OnStyleChanged(oldValue, value);					
					this.OnStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets and set the layout of the background image.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ImageLayout BackgroundImageLayout
		{
			get; set;
		}

		/// <summary>
		/// Gets and sets wheter or not the control receives validation events
		/// when it's missed the focus.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Boolean CausesValidation
		{
			get; set;
		}

		/// <summary>
		/// Gets the dimensions that is the set default size of the control.
		/// </summary>
		protected System.Drawing.Size DefaultSize
		{
			get
			{
				// This gives a default size of 100 x 23 pixels.
				return new System.Drawing.Size(100, 23);
			}
		}

		/// <summary>
		/// Gets whether or not the control draws its own background, and handles
		/// the redrawing of that control is buffered by double-bufering.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected Boolean DoubleBuffered
		{
			get; set;
		}

		/// <summary>
		/// Gets and sets the current font about the control that is used to draw 
		/// the control's text.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Drawing.Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				if (base.Font != value)
				{
					base.Font = value;
					this.OnFontChanged(System.EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets and sets the speed that progress bar displays the marguee style.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">
		/// This exception is produced when given value to set is not a valid
		/// value.
		/// </exception>
		[Description("")]
		[Category("Behavior")]
		[DefaultValue(100)]
		public Int32 MarqueeAnimationSpeed
		{
			get
			{
				return this._MarqueeAnimationSpeed;
			}
			set
			{
				// A speed of zero is accepted and holds the marquee still. Only
				// negative values are rejected.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException(nameof(value), "MarqueeAnimationSpeed must be non-negative");
				}

				if (this._MarqueeAnimationSpeed != value)
				{
					this._MarqueeAnimationSpeed = value;
					this.OnMarqueeAnimationSpeedChanged(value);
				}
			}
		}

		/// <summary>
		/// Gets and sets the maximum value of the range of the control.
		/// </summary>
		[Category("Behavior")]
		[Description("")]
		[DefaultValue(100)]
		public Int32 Maximum
		{
			get
			{
				return this._Maximum;
			}
			set
			{
				if (this._Maximum != value)
				{
					// Negative bounds are rejected. Raising Minimum above Maximum, or lowering
					// Maximum below Minimum, drags the other bound along and clamps Value, as done
					// in OnMinimumChanged and OnMaximumChanged.
					if (value < 0)
					{
						throw new ArgumentOutOfRangeException(nameof(value));
					}

					if (this._Maximum != value)
					{
						this._Maximum = value;
						this.OnMaximumChanged(value);
					}
				}
			}
		}

		/// <summary>
		/// Gets and sets the minimum value of the range of the control.
		/// </summary>
		[Category("Behavior")]
		[Description("")]
		[DefaultValue(0)]
		public Int32 Minimum
		{
			get
			{
				return this._Minimum;
			}
			set
			{
				if (this._Minimum != value)
				{
					if (value < 0)
					{
						throw new ArgumentOutOfRangeException(nameof(value));
					}

					if (this._Minimum != value)
					{
						this._Minimum = value;
						this.OnMinimumChanged(value);
					}
				}
			}
		}

		/// <summary>
		/// Gets and sets the amount of the control's padding.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Padding Padding
		{
			get; set;
		}

		/// <summary>
		/// Gets and sets whether or not the direction of the content of a 
		/// control, drawn from right to left instead of from left to right.
		/// </summary>
		[Description("")]
		[Category("Appearance")]
		[Localizable(true)]
		[DefaultValue(false)]
		public virtual Boolean RightToLeftLayout
		{
			get
			{
				return this._RightToLeftLayout;
			}
			set
			{
				if (this._RightToLeftLayout != value)
				{
					this._RightToLeftLayout = value;
					this.OnRightToLeftLayoutChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets and sets whether or not to display reverses from origin to
		/// right.
		/// </summary>
		public RightToLeft RightToLeft
		{
			get
			{
				return this._RightToLeft;
			}
			set
			{
				if (this._RightToLeft != value)
				{
					this._RightToLeft = value;
					this.OnRightToLeftChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets and sets the amount to increment on each progress.
		/// </summary>
		[Description("")]
		[DefaultValue(10)]
		[Category("Behavior")]
		public Int32 Step
		{
			get
			{
				return _Step;
			}
			set
			{
				if (this._Step != value)
				{
					this._Step = value;
					this.OnStepChanged(value);
				}
			}
		}

		/// <summary>
		/// Gets and sets whether or not the object can recieve focus by using
		/// the Tab Key.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Boolean TabStop
		{
			set
			{
				base.TabStop = value;
			}
			get
			{
				return base.TabStop;
			}
		}

		/// <summary>
		/// Gets and sets the text associated to the control.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override String Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		/// <summary>
		/// Gets and sets the value in the range of the minimum and maximum value 
		/// that defines the current progress.
		/// </summary>
		[DefaultValue(0)]
		[Category("Behavior")]
		[Description("")]
		public Int32 Value
		{
			get
			{
				return this._Value;
			}
			set
			{
				if (this._Value != value)
				{
					// Values outside Minimum..Maximum throw instead of being clamped. Assigning
					// the current value is a no-op and never throws.
					if (value < this._Minimum || value > this._Maximum)
					{
						throw new ArgumentOutOfRangeException(nameof(value));
					}

					this._Value = value;
					this.OnValueChanged();
				}
			}
		}

		/// <summary>
		/// Gets and sets the back color of the control.
		/// </summary>
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				if (base.BackColor != value)
				{
					base.BackColor = value;
					this.OnBackColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets and sets the fore color of the control.
		/// </summary>
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				if (base.ForeColor != value)
				{
					base.ForeColor = value;
					this.OnForeColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets and sets the space between the borders of the control.
		/// </summary>
		public Padding Margin
		{
			get
			{
				return this._Margin;
			}
			set
			{
				if (this.Margin != value)
				{
					this._Margin = value;
					this.OnMarginChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Occurs the back color of the control is changed.
		/// </summary>
		public event System.EventHandler BackColorChanged;

		/// <summary>
		/// Occurs the fore color of the control is changed.
		/// </summary>
		public event System.EventHandler ForeColorChanged;

		/// <summary>
		/// Occurs the right-to-left value of the control is changed.
		/// </summary>
		public event System.EventHandler RightToLeftChanged;

		/// <summary>
		/// Occurs the right-to-left layout of the control is changed.
		/// </summary>
		[Category("PropertyChanged")]
		[Description("")]
		public event System.EventHandler RightToLeftLayoutChanged;

		/// <summary>
		/// Occurs the margin of the control is changed.
		/// </summary>
		public event System.EventHandler MarginChanged;

		/// <summary>
		/// Occurs the style of the progress bar is changed.
		/// </summary>
		public event System.EventHandler StyleChanged;
	}
}
