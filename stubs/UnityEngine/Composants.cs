// Stand-in for Unity's engine (UnityEngine), not Unity itself: the engine's components, done
// plainly. Nothing is heard or rendered: what plays and what is drawn is recorded in Moteur.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	/// Moves its transform straight toward the destination at its speed.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		bool chemin;
		Vector3 destination;
		Vector3 vitesse;

		public override bool enabled
		{
			get { return base.enabled; }
			set { base.enabled = value; if (!value) ResetPath(); }
		}

		public Vector3 velocity { get { return chemin ? vitesse : Vector3.zero; } }
		public float remainingDistance { get { return chemin ? Vector3.Distance(destination, transform.position) : 0f; } }
		public Vector3 nextPosition { get { return transform.position; } }

		public bool SetDestination(Vector3 target)
		{
			if (!enabled || !gameObject.activeInHierarchy) return false;
			destination = target;
			chemin = true;
			return true;
		}

		public void Stop() { chemin = false; }
		public void ResetPath() { chemin = false; }

		internal void Avancer(float dt)
		{
			if (!chemin) return;
			Vector3 reste = destination - transform.position;
			float pas = speed * dt;
			if (reste.magnitude <= pas)
			{
				transform.position = destination;
				chemin = false;
			}
			else
			{
				vitesse = reste.normalized * speed;
				transform.position = transform.position + reste.normalized * pas;
			}
		}
	}

	public class NavMeshObstacle : Behaviour { }

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public string name;
		public float time;
		public float speed = 1f;
	}

	/// While enabled, the playing state's time advances by deltaTime times its speed.
	public class Animation : Behaviour, IEnumerable
	{
		List<string> clips = new List<string>();
		[NonSerialized] Dictionary<string, AnimationState> etats;
		[NonSerialized] AnimationState enCours;

		Dictionary<string, AnimationState> Etats
		{
			get
			{
				if (etats == null)
				{
					etats = new Dictionary<string, AnimationState>();
					foreach (string c in clips) etats[c] = new AnimationState { name = c };
				}
				return etats;
			}
		}

		public void AddClip(AnimationClip clip, string newName) { clips.Add(newName); etats = null; }
		public int GetClipCount() { return clips.Count; }

		public AnimationState this[string name]
		{
			get { AnimationState e; return Etats.TryGetValue(name, out e) ? e : null; }
		}

		/// Starts the state from 0 unless it is already the one playing.
		public bool Play(string animation)
		{
			AnimationState e = this[animation];
			if (e == null) return false;
			if (enCours != e) e.time = 0;
			enCours = e;
			return true;
		}

		public bool IsPlaying(string name) { return enCours != null && enCours.name == name; }
		public IEnumerator GetEnumerator() { return Etats.Values.GetEnumerator(); }

		internal void Avancer(float dt)
		{
			if (enCours != null) enCours.time += dt * enCours.speed;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			// In this stub the clip keeps only its name and length, and ignores channels, _3D and
			// stream; Unity's clip keeps those settings and holds sample data.
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			// In this stub isPlaying stays true until Stop is called; in Unity it turns false when
			// a non-looping clip ends.
			isPlaying = true;
			Moteur.sons.Add(name + ":" + (clip == null ? "" : clip.name));
		}

		public void PlayOneShot(AudioClip clip) { Moteur.sons.Add(name + ":" + clip.name); }
		public void Stop() { isPlaying = false; }
	}

	public class Camera : Behaviour
	{
		/// The active camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		/// A top-down view: screen x is world x and screen y is world z, from the camera's position.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3(position.x - p.x + Screen.width / 2f, position.z - p.z + Screen.height / 2f, p.y - position.y);
		}
	}

	public class Rigidbody : Component
	{
		Vector3 vitesse;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		/// A force over one fixed step of 0.02 s, on a mass of 1.
		public void AddForce(Vector3 force) { vitesse += force * 0.02f; }

		/// <summary>
		/// This stub applies no gravity and no drag, whereas a Unity Rigidbody falls under gravity
		/// by default.
		/// </summary>
		internal void Avancer(float dt) { transform.position = transform.position + vitesse * dt; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class SphereCollider : Collider { }

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public Material(string contents) { }

		public bool SetPass(int pass) { return true; }
	}

	public class Texture2D : Object { }

	public struct LayerMask { }

	/// Lines only: each pair of vertices is recorded, through the current matrix, in Moteur.lignes.
	public static class GL
	{
		public const int LINES = 1;
		static Stack<Matrix4x4> pile = new Stack<Matrix4x4>();
		static Matrix4x4 matrice = Matrix4x4.identity;
		static UnityEngine.Color couleur = UnityEngine.Color.white;
		static List<Vector3> sommets = new List<Vector3>();

		public static void PushMatrix() { pile.Push(matrice); }
		public static void PopMatrix() { matrice = pile.Pop(); }
		public static void MultMatrix(Matrix4x4 mat) { matrice = matrice * mat; }
		public static void Begin(int mode) { sommets.Clear(); }
		public static void End() { sommets.Clear(); }
		public static void Color(UnityEngine.Color c) { couleur = c; }

		public static void Vertex3(float x, float y, float z)
		{
			sommets.Add(matrice.MultiplyPoint(new Vector3(x, y, z)));
			if (sommets.Count == 2)
			{
				Moteur.lignes.Add(new LigneGL { couleur = couleur, debut = sommets[0], fin = sommets[1] });
				sommets.Clear();
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}
