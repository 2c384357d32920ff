// Stand-in for the Unity engine (UnityEngine), which can't be had here. Engine is the host's side:
// it steps frames, builds scenes from the code that the host puts in its table, holds the touches,
// keys and screen size of a frame, and resets everything for a test. The rest are the engine
// services that the scripts call (time, input, cameras, renderers, player prefs, level loading).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static Touch[] Touches = new Touch[0];
		public static HashSet<KeyCode> Keys = new HashSet<KeyCode>();
		public static int ScreenWidth = 1024, ScreenHeight = 768;
		public static List<string> Log = new List<string>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> fresh = new List<MonoBehaviour>(), unstarted = new List<MonoBehaviour>(), started = new List<MonoBehaviour>();
		internal static List<Object> doomed = new List<Object>();
		internal static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
		internal static string pendingLevel;

		public static void Reset()
		{
			objects.Clear(); fresh.Clear(); unstarted.Clear(); started.Clear(); doomed.Clear();
			Scenes.Clear(); Keys.Clear(); lastKeys.Clear(); Log.Clear();
			Touches = new Touch[0];
			ScreenWidth = 1024; ScreenHeight = 768;
			pendingLevel = null;
			Time.timeScale = 1f; Time.frameCount = 0; Time.timeSinceLevelLoad = 0f;
			Application.loadedLevelName = string.Empty;
			Application.QuitRequested = false;
			Application.OpenedURL = null;
			Application.persistentDataPath = Path.Combine( Path.GetTempPath(), "engine-stand-in-" + Environment.ProcessId );
			if( Directory.Exists( Application.persistentDataPath ) )
				Directory.Delete( Application.persistentDataPath, true );
			Directory.CreateDirectory( Application.persistentDataPath );
			PlayerPrefs.DeleteAll();
			Random.generator = new System.Random( 1 );
		}

		/// <summary>Takes a prefab out of the scene: it stays as the original for Instantiate and never runs.</summary>
		public static T Prefab<T>( T original ) where T : Object
		{
			GameObject root = original is GameObject ? original as GameObject : ( original as Component ).gameObject;
			foreach( GameObject g in root.hierarchy() )
			{
				objects.Remove( g );
				fresh.RemoveAll( b => b.gameObject == g );
			}
			return original;
		}

		/// <summary>
		/// One frame: Awake for the new behaviours, Start before their first Update (again for what
		/// those create), Update, then the destroys and a pending LoadLevel.
		/// </summary>
		public static void Step()
		{
			// Each frame lasts a fixed timeScale / 60 s here (1/60 s at the default scale), where
			// Unity uses the measured time of the last frame.
			Time.deltaTime = Time.timeScale / 60f;
			Time.timeSinceLevelLoad += Time.deltaTime;
			while( true )
			{
				MonoBehaviour b = fresh.FirstOrDefault( x => x.gameObject.active );
				if( b != null )
				{
					fresh.Remove( b );
					unstarted.Add( b );
					call( b, "Awake" );
					continue;
				}
				b = unstarted.FirstOrDefault( x => x.enabled && x.gameObject.active );
				if( b == null )
					break;
				unstarted.Remove( b );
				started.Add( b );
				call( b, "Start" );
			}
			foreach( MonoBehaviour b in started.ToArray() )
				if( b != null && b.enabled && b.gameObject.active )
					call( b, "Update" );

			foreach( Object o in doomed.ToArray() )
				destroy( o );
			doomed.Clear();
			if( pendingLevel != null )
			{
				string level = pendingLevel;
				pendingLevel = null;
				foreach( GameObject g in objects.ToArray() )
					if( !root( g ).kept )
						destroy( g );
				Application.loadedLevelName = level;
				Time.timeSinceLevelLoad = 0f;
				// A name missing from the table still clears the old scene and becomes
				// loadedLevelName with nothing built; Unity refuses such a level and keeps the
				// current scene.
				if( Scenes.ContainsKey( level ) )
					Scenes[level]();
			}
			foreach( List<MonoBehaviour> list in new[] { fresh, unstarted, started } )
				list.RemoveAll( b => b == null );
			lastKeys = new HashSet<KeyCode>( Keys );
			Time.frameCount++;
		}

		static void call( MonoBehaviour b, string method )
		{
			MethodInfo m = b.GetType().GetMethod( method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null );
			try
			{
				if( m != null )
					m.Invoke( b, null );
			}
			catch( Exception e )
			{
				Debug.Log( "Exception in " + b.GetType().Name + "." + method + ": " + e.GetBaseException() );
			}
		}

		static GameObject root( GameObject g )
		{
			Transform t = g.transform;
			while( t.parent != null )
				t = t.parent;
			return t.gameObject;
		}

		static void destroy( Object o )
		{
			GameObject g = o as GameObject;
			if( g == null )
			{
				o.destroyed = true;
				if( o is Component )
					( (Component)o ).gameObject.components.Remove( (Component)o );
				return;
			}
			if( g.transform.parent != null )
				g.transform.parent.children.Remove( g.transform );
			foreach( GameObject d in g.hierarchy().ToArray() )
			{
				d.destroyed = true;
				objects.Remove( d );
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get { return Engine.ScreenWidth; } }
		public static int height { get { return Engine.ScreenHeight; } }
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches { get { return Engine.Touches; } }
		public static bool GetKey( KeyCode key ) { return Engine.Keys.Contains( key ); }
		public static bool GetKeyDown( KeyCode key ) { return GetKey( key ) && !Engine.lastKeys.Contains( key ); }
	}

	public static class Debug
	{
		/// <summary>
		/// Always false here; in Unity it is true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static void Log( object message ) { Engine.Log.Add( message + string.Empty ); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs are kept only in memory and are lost when the process ends, whereas Unity saves
		/// them to disk.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt( string key ) { return HasKey( key ) && prefs[key] is int ? (int)prefs[key] : 0; }
		public static string GetString( string key ) { return HasKey( key ) && prefs[key] is string ? (string)prefs[key] : string.Empty; }
		public static void SetInt( string key, int value ) { prefs[key] = value; }
		public static void SetString( string key, string value ) { prefs[key] = value; }
		public static bool HasKey( string key ) { return prefs.ContainsKey( key ); }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static bool isLoadingLevel { get { return Engine.pendingLevel != null; } }
		public static string persistentDataPath { get; internal set; }
		public static int targetFrameRate;
		/// <summary>What Quit and OpenURL asked for, for the host to see.</summary>
		public static bool QuitRequested;
		public static string OpenedURL;

		/// <summary>Takes effect at the end of the frame, as in Unity.</summary>
		public static void LoadLevel( string name ) { Engine.pendingLevel = name; }

		/// <summary>Builds the scene into the current one; throws for a scene that the table lacks.</summary>
		public static void LoadLevelAdditive( string name ) { Engine.Scenes[name](); }

		public static void Quit() { QuitRequested = true; }
		public static void OpenURL( string url ) { OpenedURL = url; }
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random( 1 );
		public static int Range( int min, int max ) { return generator.Next( min, max ); }
		/// <summary>
		/// The top end is never reached here, since NextDouble stays below 1; Unity's float Range
		/// can return max.
		/// </summary>
		public static float Range( float min, float max ) { return min + (float)generator.NextDouble() * ( max - min ); }
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 384f;

		public static Camera[] allCameras { get { return Object.FindObjectsOfType( typeof( Camera ) ).Cast<Camera>().Where( c => c.enabled ).ToArray(); } }
		public static Camera mainCamera { get { return allCameras.FirstOrDefault( c => c.gameObject.tag == "MainCamera" ); } }

		/// <summary>For an orthographic camera: the screen's centre is the camera's position.</summary>
		public Vector3 ScreenToWorldPoint( Vector3 p )
		{
			float unit = orthographicSize * 2f / Screen.height;
			return transform.position + new Vector3( ( p.x - Screen.width / 2f ) * unit, ( p.y - Screen.height / 2f ) * unit, p.z );
		}
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TextAsset : Object
	{
		public TextAsset( string text ) { this.text = text; }
		public string text { get; private set; }
	}

	public class ExecuteInEditMode : Attribute
	{
	}
}
