/*
 * A table the waiter is sent to; on arrival it passes the visit to its ClientController.
 */
using System.Collections;
using UnityEngine;

// Стол клиента: по клику к нему идёт официант
public class ClientTable : InteractiveObject
{
    [SerializeField]
    private ClientController clientController;

    public ClientController ClientController
    {
        get { return clientController; }
        set { clientController = value; }
    }

    protected override void Awake()
    {
        base.Awake();
        if (clientController == null)
        {
            // Used when no controller was assigned in the inspector.
            clientController = GetComponentInChildren<ClientController>();
        }
    }

    protected override IEnumerator Processing()
    {
        if (ClientController != null)
        {
            ClientController.WaiterArrived();
        }
        yield return null;
        // The pointer is cleared one frame after the visit is handled, not before.
        CleanPointer();
    }
}
