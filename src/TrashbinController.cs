using System.Collections;
using UnityEngine;

// Мусорный бак (Trashbin): официант, подойдя по клику, выбрасывает всё, что несёт
public class TrashbinController : InteractiveObject
{
    protected override IEnumerator Processing()
    {
        CleanPointer();
        AgentController waiter = LocalSingletonBehaviour<QueueManager>.I.agentController;
        foreach (Ingredient ingredient in waiter.Inventory.ToArray())
        {
            waiter.RemoveFromInventory(ingredient);
        }
        yield return null;
    }
}
