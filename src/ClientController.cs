using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Клиент за столом: первый приход официанта - меню, и клиент называет заказ;
// следующие - официант отдаёт несомые заказы, клиент платит, и официант забирает оплату монетой
public class ClientController : MonoBehaviour
{
    #region Fields
    // номер стола (Table.Number уровня)
    [SerializeField]
    private int index;
    // подсветка клиента, чей заказ официант несёт
    [SerializeField]
    private GameObject highlight;

    private InteractiveObject table;
    private int countVisits;
    private List<ClientOrder> openOrders = new List<ClientOrder>();
    private bool paid;
    private int payment;
    private AchievmentInfo achievmentInfo = new AchievmentInfo("servecustomers", 1, false, 1);

    public int Index { get { return index; } }
    public Client Client { get; private set; }
    public bool IsBusy { get { return Client != null; } }
    public bool Highlighted { get { return highlight.activeSelf; } }
    public List<ClientOrder> OpenOrders { get { return openOrders; } }
    #endregion

    #region PublicMethods
    public void Seat(Client client, InteractiveObject table)
    {
        Client = client;
        this.table = table;
        countVisits = 0;
        openOrders = new List<ClientOrder>(client.Orders);
        paid = false;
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
        else if (paid)
        {
            TakePayment();
        }
        else
        {
            GiveOrders();
        }
    }

    public void OnHighlightOnCurrentOrder()
    {
        highlight.SetActive(true);
    }

    public void Leave()
    {
        // OrdersManager забывает заказы ушедшего клиента, чтобы не подсвечивать следующего за этим столом
        NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderAdded", new List<ClientOrder>());
        Client = null;
        table = null;
        countVisits = 0;
        highlight.SetActive(false);
    }
    #endregion

    #region PrivateMethods
    // официант отдаёт каждый названный невыполненный заказ, который несёт; когда выполнены все, клиент платит
    private void GiveOrders()
    {
        AgentController waiter = LocalSingletonBehaviour<QueueManager>.I.agentController;
        foreach (ClientOrder order in openOrders.ToArray())
        {
            if (order.Revealed && waiter.Inventory.Contains(order.ingredient))
            {
                openOrders.Remove(order);
                waiter.RemoveFromInventory(order.ingredient);
                NotificationCenter.DefaultCenter().PostNotification(this, "OnOrderCompleted", order);
            }
        }
        if (openOrders.Count == 0)
        {
            paid = true;
            // оплата - сумма цен заказов (Price ингредиента в конфигах)
            payment = Client.Orders.Sum(o => Convert.ToInt32(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue(o.ingredient.SpriteId.ToLower(), "Price")));
            NotificationCenter.DefaultCenter().PostNotification(this, "OnClientPay", table);
            NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfo);
        }
    }

    // оплата падает у стола монетой, и клиент уходит
    private void TakePayment()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "OnTakePayment", table);
        GameObject coin = LocalSingletonBehaviour<ObjectPool>.I.GetItem(2);
        coin.transform.position = table.transform.position + new Vector3(0f, 0f, -150f);
        coin.GetComponent<CoinObject>().Payment = payment;
        NotificationCenter.DefaultCenter().PostNotification(this, "OnCoinDropped", coin);
        Leave();
    }
    #endregion
}
