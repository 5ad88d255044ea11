// Stand-in for Unity's engine (UnityEngine), not Unity itself: objects, game objects, components,
// behaviours and transforms, with Unity's rules for null, copies and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Object
	{
		static int prochainID;
		[NonSerialized] internal int id = ++prochainID;
		[NonSerialized] internal bool detruit;
		[NonSerialized] string nom;

		public virtual string name { get { return nom; } set { nom = value; } }

		public int GetInstanceID() { return id; }

		/// A destroyed object equals null and is false, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNul = (object)a == null || a.detruit, bNul = (object)b == null || b.detruit;
			if (aNul || bNul) return aNul && bNul;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return id; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Copie.Instancier(original, position, rotation);
		}

		/// The active objects of the scene, or the components of that type on them.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> trouves = new List<Object>();
			foreach (GameObject g in Moteur.objets)
			{
				if (g.detruit || !g.activeInHierarchy) continue;
				if (type == typeof(GameObject)) trouves.Add(g);
				else trouves.AddRange(g.composants.FindAll(c => type.IsInstanceOfType(c)));
			}
			return trouves.ToArray();
		}

		/// Happens at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (obj != null) Moteur.aDetruire.Add(obj);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> composants = new List<Component>();
		bool actif = true;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			Moteur.objets.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform { get { return (Transform)composants[0]; } }
		public bool activeSelf { get { return actif; } }
		public bool activeInHierarchy { get { return actif && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { actif = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			composants.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in composants) if (c is T) return (T)(object)c;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			return composants.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in composants) if (c.GetType().Name == type) return c;
			return null;
		}

		/// Itself first, then its active children, depth first.
		public T GetComponentInChildren<T>()
		{
			T trouve = GetComponent<T>();
			if (trouve != null) return trouve;
			foreach (Transform enfant in transform.enfants)
			{
				if (!enfant.gameObject.activeSelf) continue;
				trouve = enfant.gameObject.GetComponentInChildren<T>();
				if (trouve != null) return trouve;
			}
			return default(T);
		}

		public static GameObject Find(string name)
		{
			// A name is matched whole here; Unity reads a '/' in the name as a path.
			foreach (GameObject g in Moteur.objets) if (!g.detruit && g.activeInHierarchy && g.name == name) return g;
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			GameObject[] trouves = FindGameObjectsWithTag(tag);
			return trouves.Length > 0 ? trouves[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub; Unity throws instead.
			return Moteur.objets.FindAll(g => !g.detruit && g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

		// Unity 4 shortcuts
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class Behaviour : Component
	{
		bool actif = true;
		public virtual bool enabled { get { return actif; } set { actif = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool demarre;

		/// Runs to the first yield at once; the rest in the frames, until the object is destroyed.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { proprietaire = this, routine = routine };
			if (routine.MoveNext()) Moteur.routines.Add(c);
			return c;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour proprietaire;
		internal IEnumerator routine;
	}

	/// Waits in scaled time.
	public class WaitForSeconds
	{
		internal float fin;
		public WaitForSeconds(float seconds) { fin = Time.time + seconds; }
	}

	/// Positions are kept in world space; moving a transform moves its children with it.
	public class Transform : Component
	{
		[NonSerialized] Vector3 pos;
		[NonSerialized] Transform parentT;
		[NonSerialized] internal readonly List<Transform> enfants = new List<Transform>();
		/// <summary>
		/// In this stub, setting rotation turns neither the children nor their positions; in Unity
		/// a parent's rotation carries its children.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return pos; }
			set { Deplacer(value - pos); }
		}

		void Deplacer(Vector3 delta)
		{
			pos += delta;
			foreach (Transform e in enfants) e.Deplacer(delta);
		}

		public Transform parent
		{
			get { return parentT; }
			set
			{
				if (parentT != null) parentT.enfants.Remove(this);
				parentT = value;
				if (value != null) value.enfants.Add(this);
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Vector3 inverse = new Vector3(1 / localScale.x, 1 / localScale.y, 1 / localScale.z);
				// This stub uses only this transform's own scale, rotation and position; Unity's
				// matrix also undoes every parent.
				return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, inverse)
					* Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(rotation), Vector3.one)
					* Matrix4x4.TRS(-pos, Quaternion.identity, Vector3.one);
			}
		}

		public int childCount { get { return enfants.Count; } }
		public Transform GetChild(int index) { return enfants[index]; }

		/// A direct child, by name.
		public Transform FindChild(string name)
		{
			foreach (Transform e in enfants) if (e.name == name) return e;
			return null;
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - pos;
			if (direction.magnitude > 1e-5f) rotation = Quaternion.LookRotation(direction);
		}
	}
}
