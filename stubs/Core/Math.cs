// Stand-in for the PSM host (Sce.PlayStation.Core): the maths types the game calls.
using System;

namespace Sce.PlayStation.Core
{
	public struct Vector2 : IEquatable<Vector2>
	{
		public float X, Y;

		public Vector2(float x, float y) { X = x; Y = y; }
		public Vector2(float xy) { X = xy; Y = xy; }

		public static readonly Vector2 Zero = new Vector2(0, 0);
		public static readonly Vector2 One = new Vector2(1, 1);
		public static readonly Vector2 UnitX = new Vector2(1, 0);
		public static readonly Vector2 UnitY = new Vector2(0, 1);

		public float LengthSquared() { return X * X + Y * Y; }
		public float Length() { return (float)Math.Sqrt(LengthSquared()); }

		public Vector2 Normalize()
		{
			float length = Length();
			return length > 0 ? this / length : Zero;
		}

		public Vector2 Lerp(Vector2 to, float t) { return this + (to - this) * t; }

		public Vector2 Rotate(float angle)
		{
			float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
			return new Vector2(X * c - Y * s, X * s + Y * c);
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.X, -a.Y); }
		public static Vector2 operator *(Vector2 a, Vector2 b) { return new Vector2(a.X * b.X, a.Y * b.Y); }
		public static Vector2 operator *(Vector2 a, float f) { return new Vector2(a.X * f, a.Y * f); }
		public static Vector2 operator *(float f, Vector2 a) { return a * f; }
		public static Vector2 operator /(Vector2 a, Vector2 b) { return new Vector2(a.X / b.X, a.Y / b.Y); }
		public static Vector2 operator /(Vector2 a, float f) { return new Vector2(a.X / f, a.Y / f); }
		public static bool operator ==(Vector2 a, Vector2 b) { return a.X == b.X && a.Y == b.Y; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

		public bool Equals(Vector2 other) { return this == other; }
		public override bool Equals(object obj) { return obj is Vector2 && Equals((Vector2)obj); }
		public override int GetHashCode() { return HashCode.Combine(X, Y); }
		public override string ToString() { return string.Format("({0:0.##},{1:0.##})", X, Y); }
	}

	public struct Vector4 : IEquatable<Vector4>
	{
		public float X, Y, Z, W;

		public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }

		public static readonly Vector4 Zero = new Vector4(0, 0, 0, 0);

		public float R { get { return X; } set { X = value; } }
		public float G { get { return Y; } set { Y = value; } }
		public float B { get { return Z; } set { Z = value; } }
		public float A { get { return W; } set { W = value; } }

		public static bool operator ==(Vector4 a, Vector4 b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z && a.W == b.W; }
		public static bool operator !=(Vector4 a, Vector4 b) { return !(a == b); }

		public bool Equals(Vector4 other) { return this == other; }
		public override bool Equals(object obj) { return obj is Vector4 && Equals((Vector4)obj); }
		public override int GetHashCode() { return HashCode.Combine(X, Y, Z, W); }
		public override string ToString() { return string.Format("({0:0.##},{1:0.##},{2:0.##},{3:0.##})", X, Y, Z, W); }
	}

	// Nothing is drawn: the matrix the game hands to its shaders carries no numbers here.
	public struct Matrix4
	{
		/// <summary>
		/// Identity here is an empty struct, unlike the real Matrix4.Identity, which holds the 4x4
		/// identity matrix.
		/// </summary>
		public static readonly Matrix4 Identity = new Matrix4();
	}

	public static class FMath
	{
		public const float PI = (float)Math.PI;

		public static float Abs(float x) { return Math.Abs(x); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Clamp(float x, float min, float max) { return x < min ? min : (x > max ? max : x); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
		public static int Sign(float x) { return Math.Sign(x); }
		public static float Sin(float x) { return (float)Math.Sin(x); }
		public static float Round(float x) { return (float)Math.Round(x); }
	}
}
