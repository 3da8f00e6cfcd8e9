// Stand-in for the PSM host (Sce.PlayStation.Core.Environment): each CheckEvents starts a frame of the input script.
namespace Sce.PlayStation.Core.Environment
{
	public static class SystemEvents
	{
		public static void CheckEvents()
		{
			PsmHost.NextFrame();
		}
	}
}
