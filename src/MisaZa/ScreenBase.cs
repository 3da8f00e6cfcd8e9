/*
 * Base screen node: Enter and Exit are empty hooks for subclasses, and Update just calls the Node
 * update.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using static MisaZa.Support;


namespace MisaZa
{
	public class ScreenBase : Node
	{
		public virtual void Enter ()
		{

		}

		public override void Update (float dt)
		{
			base.Update (dt);
		}

		public virtual void Exit()
		{

		}
	}
}
