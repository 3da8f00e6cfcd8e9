using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;

namespace MisaZa
{
	// A sprite shader for the world tiles of one colour, over its own shader program
	public class WorldShader : ISpriteShader
	{
		protected ShaderProgram mShaderProgram;

		public WorldShader(string fileName)
		{
			mShaderProgram = new ShaderProgram(fileName);
		}

		public ShaderProgram GetShaderProgram()
		{
			return mShaderProgram;
		}
	}

	// Tiles of a colour that is neither the player's nor its opposite
	public class BlurShader : WorldShader
	{
		public BlurShader() : base("/Application/assets/blur.cgx")
		{
		}
	}

	// Tiles of the player's colour
	public class FocusShader : WorldShader
	{
		public FocusShader() : base("/Application/assets/focus.cgx")
		{
		}
	}

	// Tiles of the colour opposed to the player's: they pulse
	public class AntiFocusShader : WorldShader
	{
		public const float PULSE_TIME = 1.0f;

		private float mPulse;

		public AntiFocusShader() : base("/Application/assets/antifocus.cgx")
		{
		}

		/// <summary>
		/// Meant to be called once a frame. Each call adds 1/60, so at 60 frames a second the pulse
		/// repeats once every PULSE_TIME seconds.
		/// </summary>
		public void Update()
		{
			// Wraps to stay in [0, PULSE_TIME). After 30 calls mPulse is 0.5, and the shader's
			// Pulse gets 0.5 / 1.0 = 0.5.
			mPulse = (mPulse + 1.0f / 60.0f) % PULSE_TIME;
			mShaderProgram.SetUniformValue(mShaderProgram.FindUniform("Pulse"), mPulse / PULSE_TIME);
		}
	}
}
