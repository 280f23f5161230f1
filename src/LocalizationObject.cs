/*
 * Base for localized components. Subclasses override UpdateValue to apply the value for KeyName.
 * This class calls it at Start, when KeyName changes to a new value, and whenever
 * LocalizationManager raises OnChangeLanguage.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Абстрактный класс для деления на текст и объекты.
/// </summary>
[ExecuteInEditMode]
public abstract class LocalizationObject : MonoBehaviour
{
    [SerializeField]
    private string m_keyName;

    public string KeyName
    {
        get { return m_keyName; }
        set
        {
            // Assigning the current key does nothing, so no lookup or OnUpdated event follows.
            if (m_keyName == value) return;

            m_keyName = value;

            UpdateValue();
        }
    }

    public Key Key { get; set; }

    public class LocalizationObjectEvent : UnityEvent<LocalizationObject>
    {
    }

    /// <summary>
    /// Subclasses invoke this with themselves each time they apply a value.
    /// </summary>
    public LocalizationObjectEvent OnUpdated = new LocalizationObjectEvent();

    protected virtual bool UpdateValue()
    {
        return true;
    }

    protected virtual void Start()
    {
        UpdateValue();
        // Subscribes only after the first update, so components that have not started yet ignore
        // language changes.
        GlobalSingletonBehaviour<LocalizationManager>.Instance.OnChangeLanguage.AddListener(HandleChangeLanguage);
    }

    private void OnDestroy()
    {
        GlobalSingletonBehaviour<LocalizationManager>.Instance.OnChangeLanguage.RemoveListener(HandleChangeLanguage);
    }

    private void HandleChangeLanguage(string language)
    {
        UpdateValue();
    }
}
