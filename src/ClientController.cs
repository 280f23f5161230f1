using System.Collections.Generic;
using UnityEngine;

// Клиент за столом: первый приход официанта - меню, и клиент называет заказ
public class ClientController : MonoBehaviour
{
    #region Fields
    // номер стола (Table.Number уровня)
    [SerializeField]
    private int index;

    private InteractiveObject table;
    private int countVisits;

    public int Index { get { return index; } }
    public Client Client { get; private set; }
    public bool IsBusy { get { return Client != null; } }
    public bool Highlighted { get; private set; }
    #endregion

    #region PublicMethods
    public void Seat(Client client, InteractiveObject table)
    {
        Client = client;
        this.table = table;
        countVisits = 0;
        Highlighted = false;
        Animator animator = GetComponent<Animator>();
        if (animator != null)
        {
            animator.runtimeAnimatorController = LocalSingletonBehaviour<ResourcesManager>.I.GetClientAnimator(client.Type, GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentSceneWorld());
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "OnClientAppear", table);
    }

    public void WaiterArrived()
    {
        if (Client == null)
        {
            return;
        }
        countVisits++;
        if (countVisits == 1)
        {
            // официант даёт меню, и клиент сразу называет заказ
            NotificationCenter.DefaultCenter().PostNotification(this, "OnMenuGived", table);
            foreach (ClientOrder order in Client.Orders)
            {
                order.Revealed = true;
            }
            // копия: OrdersManager убирает из списка выполненные заказы
            NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderAdded", new List<ClientOrder>(Client.Orders));
            if (Client.Orders.Count > 0)
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderAppear", Client.Orders[0]);
            }
        }
    }

    public void OnHighlightOnCurrentOrder()
    {
        Highlighted = true;
    }

    public void Leave()
    {
        Client = null;
        table = null;
        countVisits = 0;
        Highlighted = false;
    }
    #endregion
}
