using TMPro;
using UnityEngine;

/// <summary>
/// Текст копирайта из настроек проекта. Только для Text.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Cyvatix/Localization/Text")]
public class CopyrightText : LocalizationObject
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
        m_text.text = GlobalSingletonBehaviour<ProjectSettings>.I.copyright;
        OnUpdated.Invoke(this);
        // True only when ProjectSettings gave a non-empty string; OnUpdated has already fired
        // either way.
        return m_text.text != string.Empty;
    }
}
