/*
 * Queues each level client once its Delay has passed, then seats queued clients at their own table
 * when that table's controller is free. It also frees controllers whose client has already left or
 * whose wait has run out. seatTimes records when each controller was filled and is the record of
 * occupied seats, while countSeated feeds the clients-left clock.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Приводит клиентов уровня за столы по их задержке и отпускает по их времени или после оплаты
public class CustomerManager : LocalSingletonBehaviour<CustomerManager>
{
    #region Fields
    // столы и фотозона сцены; стол уровня находится по ClientController.Index == Table.Number
    [SerializeField]
    private List<InteractiveObject> tables = new List<InteractiveObject>();

    private Level level;
    private int countSeated;
    private List<Client> queue = new List<Client>();
    /// <summary>
    /// Maps each queued or seated client to its table number, and also keeps a client from being
    /// queued twice.
    /// </summary>
    private Dictionary<Client, int> tableNumbers = new Dictionary<Client, int>();
    private Dictionary<ClientController, float> seatTimes = new Dictionary<ClientController, float>();
    #endregion

    private Level Level
    {
        get
        {
            if (level == null)
            {
                level = LocalSingletonBehaviour<LevelInitManager>.I.CurrentLevel;
            }
            return level;
        }
    }

    private void Start()
    {
        LocalSingletonBehaviour<ClocksController>.I.UpdateClients(RemainedClients());
    }

    #region PublicMethods
    public void AddClientInQueue(float time)
    {
        foreach (Table table in Level.Tables)
        {
            foreach (Client client in table.Clients)
            {
                if (client.Delay <= time && !tableNumbers.ContainsKey(client))
                {
                    tableNumbers.Add(client, table.Number);
                    queue.Add(client);
                }
            }
        }
    }

    public void ActivateClient(float time)
    {
        foreach (ClientController controller in seatTimes.Keys.ToList())
        {
            // обслуженный клиент уже ушёл сам; остальные уходят по своему времени
            if (!controller.IsBusy || time - seatTimes[controller] >= controller.Client.Time && LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave)
            {
                controller.Leave();
                seatTimes.Remove(controller);
            }
        }
        for (int i = 0; i < queue.Count; i++)
        {
            InteractiveObject table = GetTable(tableNumbers[queue[i]]);
            if (table != null && !GetController(table).IsBusy)
            {
                seatTimes.Add(GetController(table), time);
                countSeated++;
                Client client = queue[i];
                queue.RemoveAt(i);
                // Step back after RemoveAt so the next client is not skipped. A table seats at
                // most one client per call, since Seat makes its controller busy.
                i--;
                GetController(table).Seat(client, table);
                LocalSingletonBehaviour<ClocksController>.I.UpdateClients(RemainedClients());
            }
        }
    }

    public int RemainedClients()
    {
        // Counts clients not yet seated, queued ones included.
        return Level.Tables.Sum(t => t.Clients.Count) - countSeated;
    }

    // монета оплаты у стола держит уровень, пока официант её не заберёт
    public bool AreTablesEmpty()
    {
        return seatTimes.Count == 0 && FindObjectOfType<CoinObject>() == null;
    }
    #endregion

    #region PrivateMethods
    private InteractiveObject GetTable(int number)
    {
        // Null when no scene table has that number, in which case the client stays queued.
        return tables.FirstOrDefault(t => GetController(t).Index == number);
    }

    private ClientController GetController(InteractiveObject table)
    {
        if (table is ClientTable)
        {
            return (table as ClientTable).ClientController;
        }
        // Any table that is not a ClientTable is treated as a PhotoZone.
        return (table as PhotoZone).ClientController;
    }
    #endregion
}
