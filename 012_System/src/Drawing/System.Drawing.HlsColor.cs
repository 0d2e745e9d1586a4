/*
 * Converts an RGB Color to integer hue, saturation and luminosity on a 0 to 240 scale, and builds
 * lighter and darker shades from it. Darker and Lighter shift luminosity through NewLuma, then
 * turn the result back into RGB with ColorFromHls and HueToRgb. A color that resolves to the same
 * known color as SystemColors.Control is flagged at construction. For that color, both methods
 * instead blend between the two matching system shades. Equality compares the three components
 * plus that flag.
 */
namespace System.Drawing
{
    using System;

    public class HlsColor : IEquatable<HlsColor>
    {
        /// <summary>
        /// These are per-mille steps for NewLuma: Darker passes SHADOW_ADJ, and Lighter passes the
        /// literal 500, which equals HILIGHT_ADJ.
        /// </summary>
        private const int SHADOW_ADJ = -333;
        private const int HILIGHT_ADJ = 500;
        private const int WATERMARK_ADJ = -50;
        private const long RANGE = 240L;
        private const int HLS_MAX = 240;
        private const int RGB_MAX = 0xff;
        private const int UNDEFINED = 160;
        private bool _IsSystemColorsControl;

        public int Hue { get; private set; }
        public int Saturation { get; private set; }
        public int Luminosity { get; private set; }

        public HlsColor(Color color)
        {
            // This compares known-color identities rather than ARGB values, so a plain color with
            // the same RGB as Control does not set the flag.
            _IsSystemColorsControl = color.ToKnownColor() == SystemColors.Control.ToKnownColor();

            int r = color.R;
            int g = color.G;
            int b = color.B;
            int max = Math.Max(Math.Max(r, g), b);
            int min = Math.Min(Math.Min(r, g), b);
            int sum = max + min;
            // Luminosity is the mean of max and min, rescaled from the 0 to 510 sum range to 0 to
            // 240 and rounded. For example, pure red (255,0,0) gives (255*240+255)/510 = 120, and
            // white gives 240.
            this.Luminosity = ((sum * 0xf0) + 0xff) / 510;
            int dif = max - min;
            // A grey has no chroma, so saturation is 0 and hue takes the UNDEFINED value 160. This
            // branch also keeps dif from being a divisor below.
            if (dif == 0)
            {
                this.Saturation = 0;
                this.Hue = 160;
            }
            else
            {
                // The divisor depends on which half the luminosity is in. It is never zero here,
                // because dif > 0 rules out both max+min = 0 and max+min = 510.
                if (this.Luminosity <= 120)
                {
                    // For pure red, dif = 255 and sum = 255, so saturation is (255*240+127)/255 =
                    // 240, the maximum.
                    this.Saturation = ((dif * 0xf0) + (sum / 2)) / sum;
                }
                else
                {
                    this.Saturation = ((dif * 0xf0) + ((510 - sum) / 2)) / (510 - sum);
                }
                // Each delta measures how far that channel sits below max, scaled to 0 to 40 (one
                // sixth of the 240 wheel) and rounded.
                int redDelta = (((max - r) * 40) + (dif / 2)) / dif;
                int greenDelta = (((max - g) * 40) + (dif / 2)) / dif;
                int blueDelta = (((max - b) * 40) + (dif / 2)) / dif;
                // Red is centred at 0, green at 80 and blue at 160. For pure red, greenDelta and blueDelta
                // are both 40, so the hue is 0.
                if (r == max)
                {
                    this.Hue = blueDelta - greenDelta;
                }
                else if (g == max)
                {
                    this.Hue = (80 + redDelta) - blueDelta;
                }
                else
                {
                    this.Hue = (160 + greenDelta) - redDelta;
                }
                // Only the red case can go negative, since blueDelta minus greenDelta spans -40 to
                // 40. A red leaning toward blue gives, for example, -10, which wraps to 230.
                if (this.Hue < 0)
                {
                    this.Hue += 240;
                }
                if (this.Hue > 240)
                {
                    this.Hue -= 240;
                }
            }
        }

        public bool Equals(HlsColor other)
        {
            // The != operator goes through the overloaded ==, which tests null with Object.Equals,
            // so a null other returns false without dereferencing it.
            return ((other != default(HlsColor)) &&
                    (this.Hue == other.Hue) &&
                    (this.Saturation == other.Saturation) &&
                    (this.Luminosity == other.Luminosity) &&
                    (this._IsSystemColorsControl == other._IsSystemColorsControl));
        }

        public Color Darker(float percDarker)
        {
            if (_IsSystemColorsControl)
            {
                if (percDarker == 0)
                {
                    return SystemColors.ControlDark;
                }
                else if (percDarker == 1)
                {
                    return SystemColors.ControlDarkDark;
                }
                else
                {
                    // Each channel moves linearly from ControlDark at 0 toward ControlDarkDark at
                    // 1. The products are truncated by the byte casts.
                    Color darkColor = SystemColors.ControlDark;
                    Color darkDarkColor = SystemColors.ControlDarkDark;

                    int redDiff = darkColor.R - darkDarkColor.R;
                    int greenDiff = darkColor.G - darkDarkColor.G;
                    int blueDiff = darkColor.B - darkDarkColor.B;

                    return Color.FromArgb((byte)(darkColor.R - (byte)(redDiff * percDarker)),
                                          (byte)(darkColor.G - (byte)(greenDiff * percDarker)),
                                          (byte)(darkColor.B - (byte)(blueDiff * percDarker)));
                }
            }
            else
            {
                // The shadow luma is luminosity*667/1000, so luminosity 120 gives 80. percDarker
                // then removes that fraction of it: 0.5 gives 40, and 1 gives 0.
                int luma = this.NewLuma(SHADOW_ADJ, true);
                return ColorFromHls(this.Hue, luma - (int)(luma * percDarker), this.Saturation);
            }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as HlsColor);
        }

        public override int GetHashCode()
        {
            // The system-color flag is not mixed in, which still agrees with Equals, because equal
            // objects share all three components.
            return (((this.Hue << 6) | (this.Saturation << 2)) | this.Luminosity);
        }

        public Color Lighter(float percLighter)
        {
            if (_IsSystemColorsControl)
            {
                if (percLighter == 0)
                {
                    return SystemColors.ControlLight;
                }
                else if (percLighter == 1)
                {
                    return SystemColors.ControlLightLight;
                }
                else
                {
                    Color lightColor = SystemColors.ControlLight;
                    Color lightLightColor = SystemColors.ControlLightLight;

                    int redDiff = lightColor.R - lightLightColor.R;
                    int greenDiff = lightColor.G - lightLightColor.G;
                    int blueDiff = lightColor.B - lightLightColor.B;

                    return Color.FromArgb((byte)(lightColor.R - (byte)(redDiff * percLighter)),
                                          (byte)(lightColor.G - (byte)(greenDiff * percLighter)),
                                          (byte)(lightColor.B - (byte)(blueDiff * percLighter)));
                }
            }
            else
            {
                // max averages the luminosity with 241 through NewLuma(500, true), and percLighter
                // walks from the current luminosity toward it. For luminosity 120, max =
                // (60000+120500)/1000 = 180, and 0.5 yields 120+30 = 150.
                int lum = this.Luminosity;
                int max = this.NewLuma(500, true);

                return ColorFromHls(this.Hue, (lum + (int)((max - lum) * percLighter)), this.Saturation);
            }
        }

        private int NewLuma(int n, bool scale)
        {
            return HlsColor.NewLuma(this.Luminosity, n, scale);
        }

        public static bool operator ==(HlsColor a, HlsColor b)
        {
            return (Object.Equals(a, null) && Object.Equals(b, null)) || (!Object.Equals(a, null) && a.Equals(b));
        }

        public static bool operator !=(HlsColor a, HlsColor b)
        {
            return !(a == b);
        }

        private static int NewLuma(int luminosity, int n, bool scale)
        {
            // With scale set, n is per mille: positive n blends toward 241 and negative n shrinks
            // toward 0. Without scale, n/1000 of the 240 range is added and the result is clamped
            // to 0 to 240.
            if (n == 0)
            {
                return luminosity;
            }
            if (scale)
            {
                if (n > 0)
                {
                    return ((((luminosity * (0x3e8 - n)) + (0xf1 * n)) / 0x3e8));
                }
                else
                {
                    return luminosity * (n + 0x3e8) / 0x3e8;
                }
            }
            else
            {
                int newLuminosity = luminosity;
                newLuminosity += ((int)((n * 0xf0L) / 0x3e8L));
                if (newLuminosity < 0)
                {
                    newLuminosity = 0;
                }
                if (newLuminosity > 240)
                {
                    newLuminosity = 240;
                }
                return newLuminosity;
            }
        }

        private static Color ColorFromHls(int hue, int luminosity, int saturation)
        {
            byte r;
            byte g;
            byte b;
            if (saturation == 0)
            {
                // For a grey, every channel is the luminosity rescaled to 0 to 255 with
                // truncation, so 120 becomes 127.
                r = b = g = (byte)(luminosity * 0xff / 240);
            }
            else
            {
                // For pure red (luminosity 120, saturation 240), upper = (120*480+120)/240 = 240
                // and lower = 0.
                int upper;
                if (luminosity <= 120)
                {
                    // upper is the upper bound of the channel range, and lower below is the lower
                    // bound.
                    upper = (luminosity * (240 + saturation) + 120) / 240;
                }
                else
                {
                    upper = (luminosity + saturation) - (((luminosity * saturation) + 120) / 240);
                }
                int lower = (2 * luminosity) - upper;
                // Red is sampled 80 ahead of the hue and blue 80 behind it. With hue 0, lower 0
                // and upper 240: red samples 80, giving 240 and then 255; green samples 0, giving
                // 0; blue samples -80, which wraps to 160 and gives 0.
                r = (byte)(((HueToRgb(lower, upper, hue + 80) * 0xff) + 120) / 240);
                g = (byte)(((HueToRgb(lower, upper, hue) * 0xff) + 120) / 240);
                b = (byte)(((HueToRgb(lower, upper, hue - 80) * 0xff) + 120) / 240);
            }
            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Returns one channel's profile around the 240 wheel: a ramp from n1 up to n2 over 0 to
        /// 40, a plateau at n2 until 120, a ramp back down over 120 to 160, then n1. Inputs one
        /// wheel out of range are wrapped first.
        /// </summary>
        private static int HueToRgb(int n1, int n2, int hue)
        {
            if (hue < 0)
            {
                hue += 240;
            }
            if (hue > 240)
            {
                hue -= 240;
            }
            if (hue < 40)
            {
                return (n1 + ((((n2 - n1) * hue) + 20) / 40));
            }
            if (hue < 120)
            {
                return n2;
            }
            if (hue < 160)
            {
                return (n1 + ((((n2 - n1) * (160 - hue)) + 20) / 40));
            }
            return n1;
        }
    }
}
