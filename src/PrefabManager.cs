/*
 * Loads sprites by title from the Prefabs folder under Resources.
 */
using UnityEngine;

public class PrefabManager : LocalSingletonBehaviour<PrefabManager>
{
    public Sprite GetPrefab(string title)
    {
        return Resources.Load<Sprite>(string.Format("{0}/{1}", "Prefabs", title));
    }
}
