/*
 * Keeps an in-memory store of values of any type under string keys, with typed reads and a set of
 * keys whose writes also go to PushValueForKey. Init must run before any read or write, because
 * both collections start as null. PullFromServer replaces both with empty collections, which drops
 * every stored value and push key.
 */
using UnityEngine;
using System.Collections.Generic;

public class SIDataModule : SIModule
{
    HashSet<string> m_eventKeys;
    Dictionary<string, object> m_dictionary;

    public SIDataModule()
	{
    }

    public void Init ()
    {
        m_eventKeys = new HashSet<string>();
        m_dictionary = new Dictionary<string, object>();
    }

    public void PullFromServer()
    {
        m_dictionary = new Dictionary<string, object>();
        m_eventKeys = new HashSet<string>();
    }

    public T GetValueForKey<T>(string key)
    {
        T value = default(T);
        try
        {
            // The unboxing cast needs the exact stored type, so an int read as long throws. Both a
            // wrong type and a missing key are logged and return default(T).
            value = (T)m_dictionary[key];
        }
        catch (System.InvalidCastException)
        {
            Debug.LogError("SIDataModule: Called GetValueForKey with key " + key + " with an incorrect type " + typeof(T).ToString());
        }
        catch (KeyNotFoundException)
        {
            Debug.LogError("SIDataModule: Called GetValueForKey and " + key + " not found");
        }
        return value;
    }

    public void SetValueForKey<T>(T value, string key)
    {
        // Keys are write-once: writing an existing key logs an error and keeps the old value.
        if (m_dictionary.ContainsKey(key))
        {
            Debug.LogError("SIDataModule: Called SetValueForKey with an existing key " + key);
            return;
        }
        m_dictionary.Add(key, value);

        if (m_eventKeys.Contains(key))
        {
            PushValueForKey<T>(value, key);
        }
    }

    T PullValueForKey<T> ( string key )
    {
        T value = default(T);

        return value;
    }

    void PushValueForKey<T>(T value, string key)
    {
    }
}
