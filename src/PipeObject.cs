/*
 * Pipe the waiter visits. When the waiter's inventory holds a 010_Meat01, that item is removed and
 * the pipe's configured ingredient is posted as AddToInventory.
 */
using System.Collections;
using UnityEngine;

// Труба стойки (SaucePipe01.., BreadPipe1..): официант у трубы превращает несомое простое мясо в её ингредиент
public class PipeObject : InteractiveObject
{
    [SerializeField]
    private int ingredientValue;

    protected override IEnumerator Processing()
    {
        CleanPointer();
        AgentController waiter = LocalSingletonBehaviour<QueueManager>.I.agentController;
        Ingredient meat = waiter.Inventory.Find(i => i.Name == "010_Meat01");
        Ingredient ingredient = GameConst.GetIngredientWithValue(ingredientValue);
        // If either the meat or the configured ingredient is missing (for example an unlisted
        // ingredientValue of 9), the inventory stays as it was.
        if (meat != null && ingredient != null)
        {
            waiter.RemoveFromInventory(meat);
            NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", ingredient);
        }
        yield return null;
    }
}
