/*
 * Scene singleton that writes the client count into its label as a plain number, so 7 shows as
 * "7".
 */
using TMPro;
using UnityEngine;

public class ClocksController : LocalSingletonBehaviour<ClocksController>
{
    [SerializeField] private TextMeshProUGUI countClientsText;
    
    public void UpdateClients(int count)
    {
        countClientsText.text = count.ToString();
    }
}
