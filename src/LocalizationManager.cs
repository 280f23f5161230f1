/*
 * Persistent singleton holding the current language's texts. It loads them from a JSON file
 * Localization/<language>.txt under StreamingAssets into a flat dictionary, and loads sprites from
 * Resources under Localization/<language>/. ChangeLanguage reloads the texts before raising
 * OnChangeLanguage, so listeners already read the new strings.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using WyrmTale;

// Тексты и спрайты текущего языка из Localization/<язык>.txt
public class LocalizationManager : GlobalSingletonBehaviour<LocalizationManager>
{
    [SerializeField]
    private string m_language = "en";

    private Dictionary<string, string> m_texts = new Dictionary<string, string>();

    public UnityEvent<string> OnChangeLanguage = new UnityEvent<string>();

    public string CurrentLanguage
    {
        get { return m_language; }
    }

    protected override void Awake()
    {
        base.Awake();
        // A duplicate destroyed by base.Awake still reaches this point, and it returns here
        // without loading any files.
        if (I != this)
        {
            return;
        }
        LoadTexts();
    }

    public void ChangeLanguage(string language)
    {
        m_language = language;
        LoadTexts();
        OnChangeLanguage.Invoke(language);
    }

    public string GetText(string key)
    {
        string text;
        if (m_texts.TryGetValue(key, out text))
        {
            return text;
        }
        // A missing key returns the key itself, so the raw id shows on screen instead of null.
        return key;
    }

    public Sprite GetSprite(string key)
    {
        return Resources.Load<Sprite>("Localization/" + CurrentLanguage + "/" + key);
    }

    private void LoadTexts()
    {
        var j = new JSON();
        j.serialized = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Localization", m_language + ".txt"));
        // A fresh dictionary is built on each load, so keys from the previous language do not
        // linger.
        m_texts = new Dictionary<string, string>();
        foreach (KeyValuePair<string, object> field in j.fields)
        {
            // Non-string JSON values are stored as null entries.
            m_texts[field.Key] = field.Value as string;
        }
    }
}
