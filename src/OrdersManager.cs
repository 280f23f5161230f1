using System.Collections.Generic;
using UnityEngine;

public class OrdersManager : LocalSingletonBehaviour<OrdersManager>
{
    private Dictionary<int, List<ClientOrder>> orders = new Dictionary<int, List<ClientOrder>>();

    public void DoInit()
    {
       NotificationCenter.DefaultCenter().AddObserver(this, "OnInventoryUpdate");
       NotificationCenter.DefaultCenter().AddObserver(this, "OnOrderAdded");
       NotificationCenter.DefaultCenter().AddObserver(this, "OnOrderCompleted");
    }

    void OnOrderAdded(Notification notification)
    {
        int index = (notification.sender as ClientController).Index;
        List<ClientOrder> order = notification.data as List<ClientOrder>;

        if (orders.ContainsKey(index))
        {
            orders[index] = order;
        }
        else
        {
            orders.Add(index, order);
        }
    }

    void OnOrderCompleted(Notification notification)
    {
        int index = (notification.sender as ClientController).Index;
        ClientOrder order = notification.data as ClientOrder;
        orders[index].Remove(order);
    }

    void OnInventoryUpdate(Notification notification)
    {
        List<Ingredient> collectedList = notification.data as List<Ingredient>;
        ClientController sender = null;

        foreach (int key in orders.Keys)
        {
            foreach (var order in orders[key])
            {
                for (int i = 0, orderCount = collectedList.Count; i < orderCount; i++)
                {
                    if ((order.ingredient.SpriteId.Equals(collectedList[i].SpriteId)) && (order.Revealed))
                    {
                        sender = TablesManager.I.FindCurrentClient(key);
                        if (sender != null)
                        {
                            sender.OnHighlightOnCurrentOrder();
                        }
                    }
                }
            }
        }

    }
}
