/*
 * Scene pool of prefab instances. GetItem reuses a freed instance made from the same prefab index,
 * or otherwise instantiates items[id] and records its id. FreeItem deactivates an instance and
 * parks it under the pool until it is requested again.
 */
using System.Collections.Generic;
using UnityEngine;

// Пул объектов сцены: id - индекс префаба в items
public class ObjectPool : LocalSingletonBehaviour<ObjectPool>
{
    [SerializeField] private GameObject[] items;

    // id каждого созданного объекта
    private Dictionary<GameObject, int> itemIds = new Dictionary<GameObject, int>();
    // освобождённые объекты, готовые к повторному использованию
    private List<GameObject> freeItems = new List<GameObject>();

    public GameObject GetItem(int id)
    {
        return GetItem(id, transform);
    }

    public GameObject GetItem(int id, Transform parent)
    {
        // The default of -1 means objects the pool did not create never match a request, even
        // after being freed into it.
        GameObject item = freeItems.Find(x => itemIds.GetValueOrDefault(x, -1) == id);
        if (item != null)
        {
            freeItems.Remove(item);
            item.transform.SetParent(parent);
            item.SetActive(true);
            return item;
        }
        // An id outside the items array throws before anything is recorded.
        item = Instantiate(items[id], parent);
        itemIds[item] = id;
        return item;
    }

    public void FreeItem(GameObject item)
    {
        item.SetActive(false);
        item.transform.SetParent(transform);
        freeItems.Add(item);
    }
}
