/*
 * Stand-in for the SaveSystem asset-store script, written for this game's headless build from its
 * caller (Example). Values are kept in PlayerPrefs under "<fileName>/<key>": numbers as invariant text,
 * vectors, colours and number lists as ';'-joined numbers, string lists as a count and one entry a key.
 * A value never saved reads as empty or zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class SaveSystem
{
	static string Key(string key, string fileName) { return fileName + "/" + key; }

	static string FloatText(float f) { return f.ToString("R", CultureInfo.InvariantCulture); }

	static void SetJoined(string key, string fileName, string[] parts) { PlayerPrefs.SetString(Key(key, fileName), string.Join(";", parts)); }

	static string[] GetParts(string key, string fileName)
	{
		string text = PlayerPrefs.GetString(Key(key, fileName), "");
		return text.Length == 0 ? new string[0] : text.Split(';');
	}

	static void SetFloats(string key, string fileName, params float[] values) { SetJoined(key, fileName, Array.ConvertAll(values, FloatText)); }

	static float[] GetFloats(string key, string fileName, int count = -1)
	{
		float[] values = Array.ConvertAll(GetParts(key, fileName), s => float.Parse(s, CultureInfo.InvariantCulture));
		if (count >= 0 && values.Length != count) Array.Resize(ref values, count);
		return values;
	}

	// single values
	public static void SetInt(string key, int value, string fileName) { PlayerPrefs.SetInt(Key(key, fileName), value); }
	public static int GetInt(string key, string fileName) { return PlayerPrefs.GetInt(Key(key, fileName), 0); }
	public static void SetFloat(string key, float value, string fileName) { SetFloats(key, fileName, value); }
	public static float GetFloat(string key, string fileName) { return GetFloats(key, fileName, 1)[0]; }
	public static void SetBool(string key, bool value, string fileName) { PlayerPrefs.SetInt(Key(key, fileName), value ? 1 : 0); }
	public static bool GetBool(string key, string fileName) { return PlayerPrefs.GetInt(Key(key, fileName), 0) != 0; }
	public static void SetString(string key, string value, string fileName) { PlayerPrefs.SetString(Key(key, fileName), value); }
	public static string GetString(string key, string fileName) { return PlayerPrefs.GetString(Key(key, fileName), ""); }

	// vectors, rotations, colours, transforms
	public static void SetVector2(string key, Vector2 v, string fileName) { SetFloats(key, fileName, v.x, v.y); }
	public static Vector2 GetVector2(string key, string fileName) { float[] f = GetFloats(key, fileName, 2); return new Vector2(f[0], f[1]); }
	public static void SetVector3(string key, Vector3 v, string fileName) { SetFloats(key, fileName, v.x, v.y, v.z); }
	public static Vector3 GetVector3(string key, string fileName) { float[] f = GetFloats(key, fileName, 3); return new Vector3(f[0], f[1], f[2]); }
	public static void SetQuaternion(string key, Quaternion q, string fileName) { SetFloats(key, fileName, q.x, q.y, q.z, q.w); }
	public static void SetColor(string key, Color c, string fileName) { SetFloats(key, fileName, c.r, c.g, c.b, c.a); }
	public static Color GetColor(string key, string fileName) { float[] f = GetFloats(key, fileName, 4); return new Color(f[0], f[1], f[2], f[3]); }

	// local position, rotation and scale
	public static void SetTransform(string key, Transform t, string fileName)
	{
		Vector3 p = t.localPosition, s = t.localScale;
		Quaternion r = t.localRotation;
		SetFloats(key, fileName, p.x, p.y, p.z, r.x, r.y, r.z, r.w, s.x, s.y, s.z);
	}
	public static void GetTransform(string key, Transform t, string fileName)
	{
		float[] f = GetFloats(key, fileName);
		if (f.Length != 10) return;	// never saved
		t.localPosition = new Vector3(f[0], f[1], f[2]);
		t.localRotation = new Quaternion(f[3], f[4], f[5], f[6]);
		t.localScale = new Vector3(f[7], f[8], f[9]);
	}

	// lists and arrays
	public static void SetIntList(string key, List<int> list, string fileName) { SetIntArray(key, list.ToArray(), fileName); }
	public static List<int> GetIntList(string key, string fileName) { return new List<int>(GetIntArray(key, fileName)); }
	public static void SetFloatList(string key, List<float> list, string fileName) { SetFloats(key, fileName, list.ToArray()); }
	public static List<float> GetFloatList(string key, string fileName) { return new List<float>(GetFloats(key, fileName)); }
	public static void SetBoolList(string key, List<bool> list, string fileName) { SetBoolArray(key, list.ToArray(), fileName); }
	public static List<bool> GetBoolList(string key, string fileName) { return new List<bool>(GetBoolArray(key, fileName)); }
	public static void SetStringList(string key, List<string> list, string fileName) { SetStringArray(key, list.ToArray(), fileName); }
	public static List<string> GetStringList(string key, string fileName) { return new List<string>(GetStringArray(key, fileName)); }

	public static void SetIntArray(string key, int[] array, string fileName) { SetJoined(key, fileName, Array.ConvertAll(array, i => i.ToString(CultureInfo.InvariantCulture))); }
	public static int[] GetIntArray(string key, string fileName) { return Array.ConvertAll(GetParts(key, fileName), s => int.Parse(s, CultureInfo.InvariantCulture)); }
	public static void SetFloatArray(string key, float[] array, string fileName) { SetFloats(key, fileName, array); }
	public static float[] GetFloatArray(string key, string fileName) { return GetFloats(key, fileName); }
	public static void SetBoolArray(string key, bool[] array, string fileName) { SetFloats(key, fileName, Array.ConvertAll(array, b => b ? 1f : 0f)); }
	public static bool[] GetBoolArray(string key, string fileName) { return Array.ConvertAll(GetFloats(key, fileName), f => f != 0f); }

	public static void SetStringArray(string key, string[] array, string fileName)
	{
		PlayerPrefs.SetInt(Key(key, fileName) + "#", array.Length);
		for (int i = 0; i < array.Length; i++) PlayerPrefs.SetString(Key(key, fileName) + "#" + i, array[i]);
	}
	public static string[] GetStringArray(string key, string fileName)
	{
		string[] array = new string[PlayerPrefs.GetInt(Key(key, fileName) + "#", 0)];
		for (int i = 0; i < array.Length; i++) array[i] = PlayerPrefs.GetString(Key(key, fileName) + "#" + i, "");
		return array;
	}
}
