/*
 * Moves the waiter each frame toward Target in the x/z plane and holds the list of carried
 * ingredients. Items come in through the AddToInventory notification and leave through
 * RemoveFromInventory, and both paths post OnInventoryUpdate with the live list itself.
 */
using System.Collections.Generic;
using UnityEngine;

// Официант: идёт к цели в плоскости x/z и несёт взятые ингредиенты
public class AgentController : MonoBehaviour
{
    [SerializeField]
    private float speed = 1500f;

    public Transform Target;

    private List<Ingredient> inventory = new List<Ingredient>();

    public List<Ingredient> Inventory { get { return inventory; } }

    private void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "AddToInventory");
    }

    private void Update()
    {
        if (Target == null)
        {
            return;
        }
        // Uses the waiter's own height, so only x and z change.
        Vector3 target = new Vector3(Target.position.x, transform.position.y, Target.position.z);
        // MoveTowards never overshoots the target; with speed 1500 and a 0.02 s frame the step is
        // at most 30 units.
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
    }

    // официант отдаёт ингредиент (клиенту, в блендер, в трубу стойки)
    public void RemoveFromInventory(Ingredient ingredient)
    {
        inventory.Remove(ingredient);
        NotificationCenter.DefaultCenter().PostNotification(this, "RemoveFromInventory", ingredient);
        NotificationCenter.DefaultCenter().PostNotification(this, "OnInventoryUpdate", inventory);
    }

    private void AddToInventory(Notification notification)
    {
        inventory.Add((Ingredient)notification.data);
        NotificationCenter.DefaultCenter().PostNotification(this, "OnInventoryUpdate", inventory);
    }
}
