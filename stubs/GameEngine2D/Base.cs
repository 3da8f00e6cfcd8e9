// Stand-in for the PSM host's GameEngine2D: the geometry types the game calls (Vector2i, Bounds2, TRS) and Common.
using System;
using Sce.PlayStation.Core;

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	public struct Vector2i
	{
		public int X, Y;

		public Vector2i(int x, int y) { X = x; Y = y; }

		public static Vector2i operator /(Vector2i a, Vector2i b) { return new Vector2i(a.X / b.X, a.Y / b.Y); }
		public override string ToString() { return string.Format("({0},{1})", X, Y); }
	}

	// A frame: translation T, unit x axis R, size S; the y axis is R turned a quarter left.
	public struct TRS
	{
		public Vector2 T, R, S;

		public TRS(Bounds2 bounds)
		{
			T = bounds.Min;
			R = Vector2.UnitX;
			S = bounds.Max - bounds.Min;
		}

		Vector2 AxisX { get { return R * S.X; } }
		Vector2 AxisY { get { return new Vector2(-R.Y, R.X) * S.Y; } }

		public Vector2 Point00 { get { return T; } }
		public Vector2 Point10 { get { return T + AxisX; } }
		public Vector2 Point01 { get { return T + AxisY; } }
		public Vector2 Point11 { get { return T + AxisX + AxisY; } }
		public Vector2 Center { get { return T + (AxisX + AxisY) * 0.5f; } }

		public void Rotate(float angle) { R = R.Rotate(angle); }

		public Bounds2 Bounds2()
		{
			Vector2 a = Point00, b = Point10, c = Point01, d = Point11;
			return new Bounds2(
				new Vector2(Math.Min(Math.Min(a.X, b.X), Math.Min(c.X, d.X)), Math.Min(Math.Min(a.Y, b.Y), Math.Min(c.Y, d.Y))),
				new Vector2(Math.Max(Math.Max(a.X, b.X), Math.Max(c.X, d.X)), Math.Max(Math.Max(a.Y, b.Y), Math.Max(c.Y, d.Y))));
		}
	}

	public static class Common
	{
		public static void Assert(bool condition)
		{
			if (!condition)
				throw new InvalidOperationException("assertion failed");
		}
	}
}

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	// An axis-aligned box; Min and Max are kept as given (a flipped tile has Min right of Max).
	public struct Bounds2
	{
		public Vector2 Min, Max;

		public Bounds2(Vector2 min, Vector2 max) { Min = min; Max = max; }

		public static readonly Bounds2 Zero = new Bounds2(Vector2.Zero, Vector2.Zero);

		public Vector2 Size { get { return Max - Min; } }
		public Vector2 Center { get { return (Min + Max) * 0.5f; } }
		public Vector2 Point00 { get { return Min; } }
		public Vector2 Point11 { get { return Max; } }
		public Vector2 Point10 { get { return new Vector2(Max.X, Min.Y); } }
		public Vector2 Point01 { get { return new Vector2(Min.X, Max.Y); } }

		public bool IsEmpty() { return Max.X <= Min.X || Max.Y <= Min.Y; }

		public Bounds2 Intersection(Bounds2 other)
		{
			return new Bounds2(new Vector2(Math.Max(Min.X, other.Min.X), Math.Max(Min.Y, other.Min.Y)),
			                   new Vector2(Math.Min(Max.X, other.Max.X), Math.Min(Max.Y, other.Max.Y)));
		}

		public bool Overlaps(Bounds2 other)
		{
			return Min.X <= other.Max.X && other.Min.X <= Max.X && Min.Y <= other.Max.Y && other.Min.Y <= Max.Y;
		}

		public static Bounds2 operator +(Bounds2 b, Vector2 v) { return new Bounds2(b.Min + v, b.Max + v); }
	}
}
