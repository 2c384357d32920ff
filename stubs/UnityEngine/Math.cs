// Stand-in for the Unity engine's (UnityEngine) maths types, with the members the scripts call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2( float x, float y ) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2( 0f, 0f ); } }
		public float magnitude { get { return (float)Math.Sqrt( x * x + y * y ); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this * ( 1f / m ) : zero; } }
		public static float Distance( Vector2 a, Vector2 b ) { return ( a - b ).magnitude; }
		public static Vector2 operator +( Vector2 a, Vector2 b ) { return new Vector2( a.x + b.x, a.y + b.y ); }
		public static Vector2 operator -( Vector2 a, Vector2 b ) { return new Vector2( a.x - b.x, a.y - b.y ); }
		public static Vector2 operator *( Vector2 a, float d ) { return new Vector2( a.x * d, a.y * d ); }
		public static bool operator ==( Vector2 a, Vector2 b ) { return ( a - b ).magnitude < 1e-5f; }
		public static bool operator !=( Vector2 a, Vector2 b ) { return !( a == b ); }
		public static implicit operator Vector3( Vector2 v ) { return new Vector3( v.x, v.y, 0f ); }
		public static implicit operator Vector2( Vector3 v ) { return new Vector2( v.x, v.y ); }
		/// <summary>
		/// Equals uses the same 1e-5 tolerance as == here, whereas Unity's Vector2.Equals compares
		/// x and y exactly.
		/// </summary>
		public override bool Equals( object o ) { return o is Vector2 && this == (Vector2)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3( 0f, 0f, 0f ); } }
		public static Vector3 one { get { return new Vector3( 1f, 1f, 1f ); } }
		public static Vector3 up { get { return new Vector3( 0f, 1f, 0f ); } }
		public static Vector3 right { get { return new Vector3( 1f, 0f, 0f ); } }
		public float magnitude { get { return (float)Math.Sqrt( x * x + y * y + z * z ); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * ( 1f / m ) : zero; } }
		public static float Distance( Vector3 a, Vector3 b ) { return ( a - b ).magnitude; }
		public static Vector3 Lerp( Vector3 a, Vector3 b, float t ) { return a + ( b - a ) * Mathf.Clamp( t, 0f, 1f ); }
		public static float Dot( Vector3 a, Vector3 b ) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross( Vector3 a, Vector3 b ) { return new Vector3( a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x ); }
		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static Vector3 operator *( float d, Vector3 a ) { return a * d; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion( float x, float y, float z, float w ) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion( 0f, 0f, 0f, 1f ); } }

		/// <summary>Degrees; as in Unity, z is applied first, then x, then y.</summary>
		public static Quaternion Euler( float x, float y, float z )
		{
			float h = Mathf.Deg2Rad / 2f;
			float cx = (float)Math.Cos( x * h ), sx = (float)Math.Sin( x * h ), cy = (float)Math.Cos( y * h ), sy = (float)Math.Sin( y * h ), cz = (float)Math.Cos( z * h ), sz = (float)Math.Sin( z * h );
			return new Quaternion( sx * cy * cz + cx * sy * sz, cx * sy * cz - sx * cy * sz, cx * cy * sz - sx * sy * cz, cx * cy * cz + sx * sy * sz );
		}

		public static Vector3 operator *( Quaternion q, Vector3 v )
		{
			Vector3 u = new Vector3( q.x, q.y, q.z );
			return 2f * Vector3.Dot( u, v ) * u + ( q.w * q.w - Vector3.Dot( u, u ) ) * v + 2f * q.w * Vector3.Cross( u, v );
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color( float r, float g, float b, float a ) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color( float r, float g, float b ) : this( r, g, b, 1f ) { }
		public static Color white { get { return new Color( 1f, 1f, 1f ); } }
		public static Color red { get { return new Color( 1f, 0f, 0f ); } }
		public static Color green { get { return new Color( 0f, 1f, 0f ); } }
	}

	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f, Deg2Rad = 0.01745329f;
		public static float Lerp( float a, float b, float t ) { return a + ( b - a ) * Clamp( t, 0f, 1f ); }
		public static float Clamp( float value, float min, float max ) { return value < min ? min : ( value > max ? max : value ); }
		public static float Min( float a, float b ) { return Math.Min( a, b ); }
		public static int Min( int a, int b ) { return Math.Min( a, b ); }
		public static float Max( float a, float b ) { return Math.Max( a, b ); }
		public static float Abs( float f ) { return Math.Abs( f ); }
		public static int CeilToInt( float f ) { return (int)Math.Ceiling( f ); }
		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static float Atan2( float y, float x ) { return (float)Math.Atan2( y, x ); }
	}
}
