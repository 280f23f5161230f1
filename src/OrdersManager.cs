/*
 * Keeps each client's order list keyed by the client's Index, updated from order notifications. On
 * each inventory update, it highlights clients whose revealed orders match a collected ingredient.
 * DoInit registers the observers, so it must run before these notifications arrive.
 */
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
        List<ClientOrder> clientOrders = notification.data as List<ClientOrder>;

        // A second list for the same Index replaces the first instead of merging with it.
        if (orders.ContainsKey(index))
        {
            orders[index] = clientOrders;
        }
        else
        {
            orders.Add(index, clientOrders);
        }
    }

    void OnOrderCompleted(Notification notification)
    {
        int index = (notification.sender as ClientController).Index;
        ClientOrder order = notification.data as ClientOrder;
        // The Index must already have an entry, or the dictionary lookup throws; Remove drops only
        // the first matching order.
        orders[index].Remove(order);
    }

    void OnInventoryUpdate(Notification notification)
    {
        List<Ingredient> collectedList = notification.data as List<Ingredient>;
        ClientController client = null;

        foreach (int key in orders.Keys)
        {
            foreach (var order in orders[key])
            {
                for (int i = 0, collectedCount = collectedList.Count; i < collectedCount; i++)
                {
                    // An ingredient matches a revealed order by SpriteId. The same client is
                    // highlighted again for each further match, and clients that TablesManager
                    // cannot find are skipped.
                    if ((order.ingredient.SpriteId.Equals(collectedList[i].SpriteId)) && (order.Revealed))
                    {
                        client = TablesManager.I.FindCurrentClient(key);
                        if (client != null)
                        {
                            client.OnHighlightOnCurrentOrder();
                        }
                    }
                }
            }
        }

    }
}
