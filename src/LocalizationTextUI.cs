/*
 * Same flow as the TextMeshPro variant, but for a legacy Unity UI Text: the text for KeyName is
 * applied at Start, on key changes and on language changes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Локализованный текст. Только для Text.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Cyvatix/Localization/TextUI")]
public class LocalizationTextUI : LocalizationObject
{
    [Tooltip("Ссылка на локализуемый текст.")]
    [SerializeField]
    private Text m_text;

    protected override void Start()
    {
        // Добывает Text, если он не задан.
        m_text = m_text ?? GetComponent<Text>();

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
        // True only when the lookup produced non-empty text.
        return m_text.text != string.Empty;
    }
}
