// Stand-in for Unity's engine (UnityEngine), not Unity itself: Object.Instantiate, copying a
// hierarchy as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Copie
	{
		/// New component instances (their field initialisers run), then the fields that Unity
		/// copies, with references into the copied hierarchy pointed at the copies. The copy sits
		/// at the scene's root.
		internal static Object Instancier(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copie = CopierArbre(source, null, copies);
			foreach (KeyValuePair<Object, Object> paire in copies)
			{
				if (paire.Key is Component && !(paire.Key is Transform)) CopierChamps((Component)paire.Key, (Component)paire.Value, copies);
			}
			copie.name = source.name + "(Clone)";
			copie.transform.position = position;
			copie.transform.rotation = rotation;
			return copies[original];
		}

		static GameObject CopierArbre(GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject copie = new GameObject(source.name);
			copies[source] = copie;
			copie.tag = source.tag;
			copie.SetActive(source.activeSelf);
			Transform t = copie.transform;
			copies[source.transform] = t;
			t.parent = parent;
			t.position = source.transform.position;
			t.rotation = source.transform.rotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.composants)
			{
				if (!(c is Transform)) copies[c] = copie.AddComponent(c.GetType());
			}
			foreach (Transform enfant in source.transform.enfants) CopierArbre(enfant.gameObject, t, copies);
			return copie;
		}

		/// A script copies its public fields; an engine component all of its
		/// own. Fields of other reference types keep what the new instance's initialisers made.
		static void CopierChamps(Component source, Component copie, Dictionary<Object, Object> copies)
		{
			for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool moteur = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					if (!moteur && !f.IsPublic) continue;
					object valeur;
					if (Convertir(f.GetValue(source), f.FieldType, copies, out valeur)) f.SetValue(copie, valeur);
				}
			}
		}

		static bool Copiable(Type type)
		{
			if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Copiable(type.GetGenericArguments()[0]);
		}

		static bool Convertir(object valeur, Type type, Dictionary<Object, Object> copies, out object resultat)
		{
			resultat = valeur;
			if (!Copiable(type)) return false;
			if (valeur is Object)
			{
				Object copie;
				if (copies.TryGetValue((Object)valeur, out copie)) resultat = copie;
			}
			else if (valeur is IList)
			{
				IList liste = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)valeur)
				{
					object element;
					Convertir(e, type.GetGenericArguments()[0], copies, out element);
					liste.Add(element);
				}
				resultat = liste;
			}
			return true;
		}
	}
}
