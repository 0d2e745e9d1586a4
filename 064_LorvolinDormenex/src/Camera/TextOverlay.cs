using System;
using System.Drawing;
using System.Collections.Generic;
using System.Security.Permissions;

namespace Lorvolin.Dormenex.Camera
{
    /// <summary>
    /// <para>Text overlay realtime video.</para>
    /// </summary>
    public class TextOverlay
    {
        /// <summary>
        /// Next ID to hand out when no released ID is waiting; starts at 0 and only grows.
        /// </summary>
        private static int indexer = 0;
        /// <summary>
        /// IDs released by finalized overlays, reused first-in first-out before indexer grows, so
        /// live overlays keep IDs small.
        /// </summary>
        private static List<int> idList = new List<int>();

        private int id;

        /// <summary>
        /// <para>Text will be overlayed on the video.</para>
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// <para>Overlaid text identifier
        /// Read only attribute.</para>
        /// </summary>
        public int ID { get { return id; } }

        /// <summary>
        /// <para>Area of overlay text on the video.</para>
        /// </summary>
        public Rectangle Position { get; set; }

        /// <summary>
        /// <para>Text overlay color.</para>
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// <para>Text overlay font size.</para>
        /// </summary>
        public float FontSize { get; set; }

        /// <summary>
        /// <para>Constructor for TextOverlay.
        /// Initializes id, Text, Position, Color and FontSize.</para>
        /// </summary>
        public TextOverlay()
        {
            id = TakeId();
            // Defaults: empty text, an all-zero rectangle, black, and size 25.
            this.Text = string.Empty;
            this.Position = new Rectangle();
            this.Color = System.Drawing.Color.Black;
            this.FontSize = 25;
        }

        /// <summary>
        /// <para>Constructor for TextOverlay.
        /// Initializes id, Text, Position, Color and FontSize.</para>
        /// </summary>
        /// <param name="text"><para>String to be displayed on the screen.</para></param>
        /// <param name="position"><para>Area of the text to be displayed.</para></param>
        /// <param name="color"><para>Color of the text.</para></param>
        /// <param name="fontSize"><para>Size of the font in the text.</para></param>
        public TextOverlay(string text, Rectangle position, Color color, float fontSize)
        {
            id = TakeId();
            this.Text = text;
            this.Position = position;
            this.Color = color;
            this.FontSize = fontSize;
        }

        /// <summary>
        /// <para>Constructor for TextOverlay.
        /// Initializes id, Text, Position, Color and FontSize.</para>
        /// </summary>
        /// <param name="text"><para>String to be displayed as a text overlay.</para></param>
        /// <param name="color"><para>Color of the text to be displayed.</para></param>
        /// <param name="fontSize"><para>Size of the font for the text to be displayed.</para></param>
        /// <param name="point"><para>Point on the screen to be displayed.</para></param>
        /// <param name="graphics"><para>Graphics object is needed to have the size of the text.</para></param>
        public TextOverlay(string text, Color color, float fontSize, Point point, Graphics graphics)
        {
            id = TakeId();
            // Width and height are measured separately, each building its own font, so the
            // rectangle fits the text at this font size.
            int pWidth = DetermineTextWidth(text, fontSize, graphics);
            int pHeight = DetermineTextHeight(text, fontSize, graphics);
            // The rectangle starts at the given point and is sized to the measured text, e.g. a
            // 40.2 by 18.6 measure gives 41 by 19.
            this.Position = new Rectangle(point.X, point.Y, pWidth, pHeight);
            this.Color = color;
            this.Text = text;
            this.FontSize = fontSize;
        }

        /// <summary>
        /// <para>
        /// Determines the Width of the given text, to where the text can be overlayed properly on the frame.
        /// </para>
        /// </summary>
        /// <param name="text">
        /// <para>
        /// Text that is to be overlayed onto the frame.
        /// </para>
        /// </param>
        /// <param name="fontSize">
        /// <para>
        /// Font size of the text, is needed to determine width since it greatly affects width.
        /// </para>
        /// </param>
        /// <param name="graphics">
        /// <para>
        /// Graphics object is needed to have the estimated size. *NOTE* these only estimate the final overlayed text.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// Width of text.
        /// </para>
        /// </returns>
        public static int DetermineTextWidth(string text, float fontSize, Graphics graphics)
        {
            // Determine size from Graphics and FontSize
            Font font = new Font("Ariel", fontSize, FontStyle.Regular);
            // Rounded up so the rectangle never cuts off a fractional pixel of the measured width.
            return (int)Math.Ceiling(graphics.MeasureString(text, font).Width);
        }

        /// <summary>
        /// <para>
        /// Determines the Height of the given text, to where the text can be overlayed properly on the frame.
        /// </para>
        /// </summary>
        /// <param name="text">
        /// <para>
        /// Text that is to be overlayed onto the frame.
        /// </para>
        /// </param>
        /// <param name="fontSize">
        /// <para>
        /// Font size of the text, is needed to determine height since it greatly affects height.
        /// </para>
        /// </param>
        /// <param name="graphics">
        /// <para>
        /// Graphics object is needed to have the estimated size. *NOTE* these only estimate the final overlayed text.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// Height of text.
        /// </para>
        /// </returns>
        public static int DetermineTextHeight(string text, float fontSize, Graphics graphics)
        {
            // Determine size from Graphics and FontSize
            Font font = new Font("Ariel", fontSize, FontStyle.Regular);
            // Rounded up for the same reason as the width, so the last partial row of pixels is
            // kept.
            return (int)Math.Ceiling(graphics.MeasureString(text, font).Height);
        }

        /// <summary>
        /// Takes the oldest released ID if one exists; e.g. with IDs 0,1,2 issued and 1
        /// finalized, the next overlay gets 1 and indexer stays 3.
        /// </summary>
        private static int TakeId()
        {
            lock (idList)
            {
                if (idList.Count != 0)
                {
                    int released = idList[0];
                    idList.RemoveAt(0);
                    return released;
                }
                return indexer++;
            }
        }

        /// <summary>
        /// <para>Destructor for a TextOverlay class, clears marked ID to be reused.</para>
        /// </summary>
        ~TextOverlay()
        {
            // Runs on the finalizer thread, so an ID only returns to the pool once the object is
            // collected, not when the caller stops using it.
            lock (idList)
            {
                idList.Add(id);
            }
        }
    }
}
