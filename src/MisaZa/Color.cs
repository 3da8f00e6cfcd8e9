/*
 * Defines a colour enum whose first member, None, is its default.
 */
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Services;
using Sce.PlayStation.HighLevel.JsonHelper;

namespace MisaZa
{
	public enum Color
	{
		None,
		Red,
		Orange,
		Yellow,
		Green,
		Blue,
		Purple
	}
}
