using System;
using Sce.PlayStation.Core;

namespace MisaZa
{
	public static class RandomExtensions
	{
		// A unit vector in a random direction
		public static Vector2 NextVector2(this Random random)
		{
			// The angle spans a full turn in radians, 0 to 2π.
			return Vector2.UnitX.Rotate(random.NextFloat() * FMath.PI * 2.0f);
		}

		// A float in 0..1
		public static float NextFloat(this Random random)
		{
			return (float)random.NextDouble();
		}

		// A float in -1..1
		public static float NextSignedFloat(this Random random)
		{
			// Maps 0..1 onto -1..1; for example 0.25 gives -0.5.
			return random.NextFloat() * 2.0f - 1.0f;
		}
	}
}
