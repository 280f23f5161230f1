/*
 * Reads the JSON config from StreamingAssets/Configs on the first lookup and serves object and
 * ingredient property values by key.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using WyrmTale;

// Свойства объектов и ингредиентов из Configs/Configs.txt
public class ConfigsData : GlobalSingletonBehaviour<ConfigsData>
{
    private const string _fileConfigs = "Configs.txt";
    private Dictionary<string, JSON> objects;
    private Dictionary<string, JSON> ingredients;

    public void LoadConfigs()
    {
        // Loads only once; every getter calls LoadConfigs, so calling it explicitly is optional.
        if (objects != null)
        {
            return;
        }
        var j = new JSON();
        j.serialized = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Configs", _fileConfigs));
        objects = ToDictionary(j.ToArray<JSON>("objects"));
        ingredients = ToDictionary(j.ToArray<JSON>("ingredients"));
    }

    public object GetObjectPropertieValue(string key, string propertie)
    {
        LoadConfigs();
        return GetValue(objects, key, propertie);
    }

    public object GetIngredientPropertieValue(string key, string propertie)
    {
        LoadConfigs();
        return GetValue(ingredients, key, propertie);
    }

    private Dictionary<string, JSON> ToDictionary(JSON[] array)
    {
        var dictionary = new Dictionary<string, JSON>();
        foreach (JSON item in array)
        {
            // Entries are keyed by their "key" field; a repeated key keeps the last entry.
            dictionary[item.ToString("key")] = item;
        }
        return dictionary;
    }

    private object GetValue(Dictionary<string, JSON> dictionary, string key, string propertie)
    {
        JSON item;
        // An unknown key or property yields null; BlenderObject, for one, passes that to
        // Convert.ToSingle, which gives 0.
        if (dictionary.TryGetValue(key, out item) && item.fields.ContainsKey(propertie))
        {
            return item[propertie];
        }
        return null;
    }
}
