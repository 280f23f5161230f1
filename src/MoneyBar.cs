/*
 * Shows the player's coins as "$ value" in the TextMeshPro label on the same GameObject. The label
 * is refreshed whenever NotificationCenter posts "OnMoneyCountChanged".
 */
using TMPro;
using UnityEngine;

public class MoneyBar : MonoBehaviour
{
    /// <summary>
    /// Текст содержащий цифру количества монет у игрока.
    /// </summary>
    private TextMeshProUGUI textMoney;

    private void Awake()
    {
        // Registers by method name, so OnMoneyCountChanged must keep that exact name.
        NotificationCenter.DefaultCenter().AddObserver(this, "OnMoneyCountChanged");
        textMoney = GetComponent<TextMeshProUGUI>();
    }
    
    public void UpdateBar(int value)
    {
        textMoney.text = $"$ {value}";
    }

    private void OnMoneyCountChanged(Notification notification)
    {
        // notification.data must hold a boxed int; any other type makes the unboxing cast throw.
        UpdateBar((int)notification.data);
    }
}
