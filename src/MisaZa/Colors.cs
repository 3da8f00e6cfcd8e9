/*
 * Maps numeric color codes to the Color enum, maps each Color to an RGBA tint, and pairs each
 * color with its opposite. The static constructor fills both tables once, before the first use of
 * the class.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using System.Collections.Generic;

namespace MisaZa
{
	public class Colors
	{
		public static Dictionary<uint,Color> ColorDict = new Dictionary<uint, Color>();
		public static Dictionary<Color,Vector4> ColorDefinitionDict = new Dictionary<Color, Vector4>();
		
		static Colors ()
		{
			// Codes 0 to 6 are the only keys, so indexing ColorDict with any other code throws
			// KeyNotFoundException.
			ColorDict[0] = Color.None;
			ColorDict[1] = Color.Red;
			ColorDict[2] = Color.Orange;
			ColorDict[3] = Color.Yellow;
			ColorDict[4] = Color.Green;
			ColorDict[5] = Color.Blue;
			ColorDict[6] = Color.Purple;
			ColorDefinitionDict[Color.Red] = new Vector4(1.0f,0.0f,0.0f,1.0f);
			ColorDefinitionDict[Color.Orange] = new Vector4(1.0f,0.6f,0.0f,1.0f);
			ColorDefinitionDict[Color.Yellow] = new Vector4(1.0f,1.0f,0.3f,1.0f);
			ColorDefinitionDict[Color.Green] = new Vector4(0.0f,1.0f,0.0f,1.0f);
			ColorDefinitionDict[Color.Blue] = new Vector4(0.3f,0.8f,1.0f,1.0f);
			ColorDefinitionDict[Color.Purple] = new Vector4(0.8f,0.1f,1.0f,1.0f);
			// None gets opaque white (1,1,1,1), while every other color gets its own tint.
			ColorDefinitionDict[Color.None] = new Vector4(1.0f,1.0f,1.0f,1.0f);
		}
		
		/// <summary>
		/// The pairs are symmetric: Red and Green, Orange and Blue, Yellow and Purple. None, or any
		/// other value, falls through and returns None.
		/// </summary>
		public static Color OpposedColor(Color color)
		{
			switch(color)
			{
			case Color.Red: return Color.Green;
			case Color.Orange: return Color.Blue;
			case Color.Yellow: return Color.Purple;
			case Color.Green: return Color.Red;
			case Color.Blue: return Color.Orange;
			case Color.Purple: return Color.Yellow;
			}
			
			return Color.None;
		}
	}
}
