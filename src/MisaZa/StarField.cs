/*
 * Scene node that adds each update's elapsed time to a timer; once the timer reaches 0.1 seconds,
 * it resets it and requests a 10-star burst from the game's star particle effects.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

using Sce.PlayStation.HighLevel.GameEngine2D;

namespace MisaZa
{
	public class StarField : Node
	{
		private float _burstTimer;
		
		public StarField ()
		{
			this.ScheduleUpdate(0);
		}
		
		public override void Update (float dt)
		{
			_burstTimer += dt;
			if (_burstTimer >= 0.1f) {
				_burstTimer = 0.0f;

				Game.Instance.StarParticleEffects.AddStarBurst(10);
			}
			base.Update (dt);
		}
	}
}
