using System.Collections.Generic;
using Sce.PlayStation.Core.Input;

namespace MisaZa
{
	public static class Global
	{
		// The touches of this frame and of the last one
		public static List<TouchData> TouchList = new List<TouchData>();
		public static List<TouchData> PreviousTouchList = new List<TouchData>();
	}
}
