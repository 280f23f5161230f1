/*
 * Fills a TextMeshPro label with LocalizationManager's text for KeyName. This happens at Start, on
 * each KeyName change and on each language change.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Локализованный текст. Только для Text.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Cyvatix/Localization/Text")]
public class LocalizationText : LocalizationObject
{
    [Tooltip("Ссылка на локализуемый текст.")]
    [SerializeField]
    private TextMeshProUGUI m_text;

    protected override void Start()
    {
        // Добывает Text, если он не задан.
        if (m_text == null)
            m_text = GetComponent<TextMeshProUGUI>();

        // Сообщение об ошибке, если Text не задан.
        if (m_text == null)
            Debug.LogWarning("Компонент Text не найден.");
        
        base.Start();
    }

    protected override bool UpdateValue()
    {
        if (m_text == null) return false;
        m_text.text = GlobalSingletonBehaviour<LocalizationManager>.Instance.GetText(KeyName);
        OnUpdated.Invoke(this);
        // True only when the lookup produced non-empty text; OnUpdated fires either way.
        return m_text.text != string.Empty;
    }
}
