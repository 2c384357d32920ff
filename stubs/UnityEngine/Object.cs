// Stand-in for the Unity engine (UnityEngine), which can't be had here: objects, components and the
// transform hierarchy, with the Unity 3 calls that the game's scripts make, behaving as Unity does
// for them. Engine.cs runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		/// <summary>
		/// A component keeps its own name here, null unless set; Unity's Component.name is its
		/// GameObject's name.
		/// </summary>
		public string name;
		internal bool destroyed;

		bool gone { get { return destroyed || ( this is Component && ( (Component)this ).gameObject.destroyed ); } }

		// As in Unity, a destroyed object compares equal to null and converts to false.
		public static bool operator ==( Object a, Object b )
		{
			bool aNull = (object)a == null || a.gone, bNull = (object)b == null || b.gone;
			return aNull || bNull ? aNull && bNull : ReferenceEquals( a, b );
		}
		public static bool operator !=( Object a, Object b ) { return !( a == b ); }
		public static implicit operator bool( Object o ) { return o != null; }
		/// <summary>
		/// Reference identity only; Unity's Equals follows ==, so a destroyed object equals null
		/// there.
		/// </summary>
		public override bool Equals( object o ) { return ReferenceEquals( this, o ); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Clones the whole hierarchy with its components and their field values; references that
		/// point inside the cloned hierarchy are pointed at the clones. Returns the clone of original.
		/// </summary>
		public static Object Instantiate( Object original )
		{
			GameObject root = original is Component ? ( (Component)original ).gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			root.CloneInto( map );
			// All instance fields, private ones too, are copied here, and reference values such as
			// lists stay shared with the original; Unity copies only serialized fields, into fresh
			// copies.
			foreach( KeyValuePair<Object, Object> pair in map )
				if( pair.Key is Component )
					for( Type t = pair.Key.GetType(); t != typeof( Component ) && t != typeof( Transform ); t = t.BaseType )
						foreach( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
							f.SetValue( pair.Value, remap( f.GetValue( pair.Key ), map ) );
			return map[original];
		}

		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation )
		{
			Object clone = Instantiate( original );
			Transform t = clone is GameObject ? ( (GameObject)clone ).transform : ( (Component)clone ).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		static object remap( object value, Dictionary<Object, Object> map )
		{
			Object o = value as Object;
			if( (object)o != null && map.ContainsKey( o ) )
				return map[o];
			Array array = value as Array;
			if( array == null || !typeof( Object ).IsAssignableFrom( array.GetType().GetElementType() ) )
				return value;
			array = (Array)array.Clone();
			for( int i = 0; i < array.Length; i++ )
				array.SetValue( remap( array.GetValue( i ), map ), i );
			return array;
		}

		/// <summary>The object (with its children) is gone at the end of the frame.</summary>
		public static void Destroy( Object o ) { Engine.doomed.Add( o ); }

		public static void DontDestroyOnLoad( Object o )
		{
			Transform t = o is GameObject ? ( (GameObject)o ).transform : ( (Component)o ).transform;
			while( t.parent != null )
				t = t.parent;
			t.gameObject.kept = true;
		}

		public static Object[] FindObjectsOfType( Type type )
		{
			return Engine.objects.Where( g => g.active ).SelectMany( g => g.components ).Where( c => type.IsInstanceOfType( c ) ).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public bool active = true;
		internal bool kept;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject() : this( "New Game Object" ) { }

		public GameObject( string name )
		{
			this.name = name;
			Engine.objects.Add( this );
			transform = (Transform)AddComponent( typeof( Transform ) );
		}

		internal GameObject CloneInto( Dictionary<Object, Object> map )
		{
			// The clone keeps the name here; Unity appends "(Clone)" to the root clone's name.
			var clone = new GameObject( name ) { tag = tag, active = active };
			map[this] = clone;
			map[transform] = clone.transform;
			// The root clone has no parent, so it sits at the original's local position; Unity
			// places it at the original's world position.
			clone.transform.localPosition = transform.localPosition;
			clone.transform.rotation = transform.rotation;
			clone.transform.localScale = transform.localScale;
			foreach( Component c in components )
				if( !( c is Transform ) )
					map[c] = clone.AddComponent( c.GetType() );
			foreach( Transform child in transform.children )
			{
				Transform childClone = child.gameObject.CloneInto( map ).transform;
				childClone.parentTransform = clone.transform;
				clone.transform.children.Add( childClone );
			}
			return clone;
		}

		public Component AddComponent( Type type )
		{
			var c = (Component)Activator.CreateInstance( type, true );
			c.gameObject = this;
			components.Add( c );
			// Awake waits for Engine.Step here; Unity runs it within AddComponent on an active
			// object.
			if( c is MonoBehaviour )
				Engine.fresh.Add( (MonoBehaviour)c );
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent( typeof( T ) ); }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>( bool includeInactive = false )
		{
			return hierarchy().Where( g => includeInactive || g.active ).SelectMany( g => g.components.OfType<T>() ).ToArray();
		}

		internal IEnumerable<GameObject> hierarchy()
		{
			return new[] { this }.Concat( transform.children.SelectMany( c => c.gameObject.hierarchy() ) );
		}

		public void SetActiveRecursively( bool state )
		{
			foreach( GameObject g in hierarchy() )
				g.active = state;
		}

		/// <summary>Calls the method of that name on every MonoBehaviour of this object.</summary>
		public void SendMessage( string methodName, object value = null )
		{
			bool received = false;
			foreach( Component c in components.ToArray() )
			{
				MethodInfo m = c is MonoBehaviour ? c.GetType().GetMethod( methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic ) : null;
				if( m == null )
					continue;
				m.Invoke( c, m.GetParameters().Length == 1 ? new object[] { value } : null );
				received = true;
			}
			if( !received )
				Debug.Log( "SendMessage " + methodName + " has no receiver!" );
		}

		/// <summary>
		/// Only an exact name matches here; Unity's Find also takes paths separated by slashes.
		/// </summary>
		public static GameObject Find( string name ) { return Engine.objects.FirstOrDefault( g => g.active && g.name == name ); }

		public static GameObject FindGameObjectWithTag( string tag ) { return Engine.objects.FirstOrDefault( g => g.active && g.tag == tag ); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>( bool includeInactive = false ) { return gameObject.GetComponentsInChildren<T>( includeInactive ); }
		public void SendMessage( string methodName, object value = null ) { gameObject.SendMessage( methodName, value ); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	/// <summary>Awake, Start and Update are called by Engine.Step.</summary>
	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		internal Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>As in Unity, a new parent keeps the child's world position.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if( parentTransform != null )
					parentTransform.children.Remove( this );
				parentTransform = value;
				if( value != null )
					value.children.Add( this );
				position = world;
			}
		}

		public Vector3 position
		{
			// Parent rotation and scale are ignored here, unlike Unity's world position.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
	}
}
