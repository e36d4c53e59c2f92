// Stand-in for the Unity engine's Resources and TextAsset, written for this game's headless build: text assets are read
// from the Resources folder beside the build output (GAME_RESOURCES_PATH overrides it); prefabs the start built in code
// are registered under their path; any other asset is a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		internal TextAsset(byte[] bytes) { m_bytes = bytes; }

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(m_bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
		static readonly string[] s_textExtensions = { ".xml", ".txt", ".json", ".bytes", "" };

		internal static string RootPath
		{
			get
			{
				string root = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH");
				return string.IsNullOrEmpty(root) ? Path.Combine(AppContext.BaseDirectory, "Resources") : root;
			}
		}

		// stand-in only: the start registers a prefab it built in code; Load returns it. A registered GameObject is an
		// asset, out of the scene: its scripts don't run (register it before adding them) until it is Instantiate()d.
		public static void Register(string path, Object asset)
		{
			s_registered[path] = asset;
			if (asset is GameObject)
				Engine.MakeAsset((GameObject)asset);
		}

		internal static void Reset()
		{
			s_registered.Clear();
			s_loaded.Clear();
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (s_registered.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset))
				return asset;
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				foreach (string extension in s_textExtensions)
				{
					string file = Path.Combine(RootPath, path + extension);
					if (File.Exists(file))
						return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				}
			if (systemTypeInstance == typeof(TextAsset))
				return null;
			string key = systemTypeInstance.FullName + ":" + path;
			if (!s_loaded.TryGetValue(key, out asset))
				s_loaded[key] = asset = Placeholder(path, systemTypeInstance);
			return asset;
		}

		// a blank asset: a GameObject (with the component if one was asked for), or a new object of the type
		static Object Placeholder(string path, Type type)
		{
			string name = Path.GetFileName(path);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name, false);
				if (type == typeof(Object) || type == typeof(GameObject))
					return go;
				return Engine.AddComponent(go, type);
			}
			Object asset = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? (Object)Activator.CreateInstance(type, true) : (Object)RuntimeHelpers.GetUninitializedObject(type);
			asset.name = name;
			return asset;
		}
	}
}
