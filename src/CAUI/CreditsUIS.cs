/*
 * Runs the credits scene. Construction builds the widgets and switches every label and the back
 * button to a font loaded from the application's assets. It also makes the back button pop this
 * scene. Each update recolours the seven labels from a shared colour table, so the colours scroll
 * across the labels over time.
 */
using System.Linq;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.UI;

namespace CAUI
{
	public partial class CreditsUIS : Scene
	{		
		private LayoutOrientation _currentLayoutOrientation;
		/// <summary>
		/// Filled lazily on the first update from the colour dictionary's values, then reused on
		/// every later frame.
		/// </summary>
		private Vector4[] _colors = null;
		
		// Color Vars
		private float _colorIndex = 0f;		
				
		public CreditsUIS()
		{
			InitializeWidget();
			
			UIFont buttonFont = new UIFont("/Application/assets/fonts/aircruiserlight.ttf", 24, FontStyle.Regular);
			_btnBack.TextFont = buttonFont;
			_lbl1.Font = buttonFont;
			_lbl2.Font = buttonFont;
			_lbl3.Font = buttonFont;
			_lbl4.Font = buttonFont;
			_lbl5.Font = buttonFont;
			_lbl6.Font = buttonFont;
			_lbl7.Font = buttonFont;
			
			_btnBack.Enabled = true;
			// Enabled is cleared after the first pop, so later touch events on this handler cannot
			// pop another scene.
			_btnBack.TouchEventReceived += delegate(object sender, TouchEventArgs e)
			{				
				if (_btnBack.Enabled)
				{
					UISystem.PopScene();
					_btnBack.Enabled = false;
				}
			};
		}
		
		protected override void OnUpdate (float elapsedTime)
		{
			base.OnUpdate (elapsedTime);
			
			// -------------------------------------------------------
			// CYCLE THROUGH CREDIT COLORS 
			// ------------------------------------------------------- 
			if (_colors == null)
			{
				_colors = MisaZa.Colors.ColorDefinitionDict.Values.ToArray();
			}
		
			_colorIndex += 0.2f;
			// Example: with _colorIndex at 1.4, index is 1 and the labels get entries 2 through 8
			// modulo the table length. Neighbouring labels therefore show consecutive colours.
			int index = (int)_colorIndex;
			
			_lbl1.TextColor = _colors[++index % _colors.Length];
			_lbl2.TextColor = _colors[++index % _colors.Length];
			_lbl3.TextColor = _colors[++index % _colors.Length];
			_lbl4.TextColor = _colors[++index % _colors.Length];
			_lbl5.TextColor = _colors[++index % _colors.Length];
			_lbl6.TextColor = _colors[++index % _colors.Length];
			_lbl7.TextColor = _colors[++index % _colors.Length];
		}
	}
}
