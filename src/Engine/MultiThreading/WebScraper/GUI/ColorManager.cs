/*
 * Static GUI palette plus helpers that derive colors by inverting RGB, averaging two colors or
 * shifting each channel by a fixed amount. The button controls read their font and border colors
 * here.
 */
using System.Drawing;

namespace Engine.MultiThreading.WebScraper.GUI
{
	internal static class ColorManager
	{

		static public Color ButtonNormalFontColor = Color.FromArgb(53, 56, 61);
		static public Color ButtonHoverFontColor = Color.FromArgb(254, 159, 0);
		static public Color ButtonDisabledFontColor = Color.FromArgb(121, 126, 130);

		static public Color AdvancedButtonNormalBackColor = Color.Transparent;
		static public Color AdvancedButtonHoverBackColor = Color.White;
		static public Color AdvancedButtonDownBackColor = Color.WhiteSmoke;

		static public Color AdvancedButtonNormalFontColor = Color.Black;
		static public Color AdvancedButtonHoverFontColor = Color.Blue;
		static public Color AdvancedButtonDisabledFontColor = Color.FromArgb(121, 126, 130);

		/// <summary>
		/// Static initializers read these settings once, when the class is first used, so later
		/// changes to the settings do not reach these fields.
		/// </summary>
		static public Color LightNormalColor = Properties.Settings.Default.lightColorPanelBackColor;
		static public Color LightAlternativeColor = Properties.Settings.Default.lightAltColorPanelBackColor;
		static public Color MiddleLightColor = Properties.Settings.Default.MiddleColor;
		static public Color subItemsLightColor = Properties.Settings.Default.subItemsLightColor;

		static public Color InvertColor(Color c)
		{
			return Color.FromArgb(
				c.A,
				255 - c.R,
				255 - c.G,
				255 - c.B );
		}

		/// <summary>
		/// Integer division truncates, so averaging R 255 with R 0 gives 127.
		/// </summary>
		static public Color MiddleToneColor(Color c1, Color c2)
		{
			return Color.FromArgb(
				( c1.A + c2.A ) / 2,
				( c1.R + c2.R ) / 2,
				( c1.G + c2.G ) / 2,
				( c1.B + c2.B ) / 2 );
		}

		/// <summary>
		/// Each channel moves by tinge: up if it is below 255 - tinge, otherwise down. With tinge
		/// 40, R 100 becomes 140 and R 230 becomes 190. Alpha is always 255. A tinge above 127 can
		/// push a channel below zero, and FromArgb then throws.
		/// </summary>
		static public Color TingeColor(Color color, int tinge)
		{
			int tR, tG, tB;
			int clearness = 255 - tinge;

			if (color.R < clearness) { tR = color.R + tinge; }
			else { tR = color.R - tinge; }

			if (color.G < clearness) { tG = color.G + tinge; }
			else { tG = color.G - tinge; }

			if (color.B < clearness) { tB = color.B + tinge; }
			else { tB = color.B - tinge; }

			return Color.FromArgb(255, tR, tG, tB);
		}
	}
}
