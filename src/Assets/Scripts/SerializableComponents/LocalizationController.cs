/*
 * Loads the strings for one SystemLanguage from a JSON text asset at
 * Resources/Localization/<language name> and serves lookups through static members. Those members
 * forward to the instance stored by Awake, so they need Awake to have run. Awake tries the system
 * language when m_UseSystemLanguage is set and falls back to m_DefaultLanguage when that load
 * fails. A failed load leaves the current strings and language unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class LocalizationController : MonoBehaviour
{
  private static LocalizationController s_Instance = null;

  // Use SystemLanguage in inspector
  public SystemLanguage m_DefaultLanguage = SystemLanguage.English;
  public bool m_UseSystemLanguage = true;

  private Dictionary<string, string> m_Strings = new Dictionary<string, string>();
  private SystemLanguage m_Language = SystemLanguage.Unknown;

  // public static properties

  public static SystemLanguage language
  {
    get {
      return s_Instance.m_Language;
    }
    set
    {
      s_Instance._SetLanguage(value);
    }
  }

  // private methods

  private void _SetLanguage(SystemLanguage lang)
  {
    TextAsset file = Resources.Load<TextAsset>(string.Format("Localization/{0}", lang.ToString()));
    if(file == null)
    {
      Debug.LogWarning(string.Format("Localization for {0} language not found", lang.ToString()));
      return;
    }

    Dictionary<string, string> dict = null;
    try {
      // A parse error is logged and leaves dict null, which the check below treats like any other
      // failed load.
      dict = JsonMapper.ToObject<Dictionary<string, string>>(file.text);
    } catch(System.Exception e) {
      Debug.LogWarning(string.Format("Json parse failed: {0}", e.ToString()));
    }

    if(dict == null)
    {
      Debug.LogWarning(string.Format("Localization for {0} language failed to load", lang.ToString()));
    }
    else
    {
      // assign to internal
      m_Strings = dict;
      m_Language = lang;
    }

    // The parsed strings already live in the dictionary, so the text asset is released on both
    // paths.
    Resources.UnloadAsset(file);
    file = null;
  }

  // Use this for initialization
	void Awake()
  {
    if(s_Instance != null)
    {
      Debug.LogWarning("Multiple LocalizationController objects in scene");
    }
    s_Instance = this;

    if(m_UseSystemLanguage)
    {
      _SetLanguage(Application.systemLanguage);
      // Falls back when the system language did not load, and also when the system language is
      // itself Unknown.
      if(m_Language != Application.systemLanguage || m_Language == SystemLanguage.Unknown)
      {
        _SetLanguage(m_DefaultLanguage);
      }
    }
    else
    {
      _SetLanguage(m_DefaultLanguage);
    }
  }

  public static string GetString(string key, params object[] args)
  {
    return s_Instance._GetString(key, args);
  }

  private string _GetString(string key, params object[] args)
  {
    if(m_Strings.ContainsKey(key))
    {
      // Without args the text is returned as is, so braces in strings that take no arguments never
      // reach string.Format.
      return (args.Length == 0) ? m_Strings[key] : string.Format(m_Strings[key], args);
    }

    Debug.LogWarning(string.Format("Localization not found for key {0}", key));
    // A missing key comes back as the key itself.
    return key;
  }
}
