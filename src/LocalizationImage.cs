/*
 * Puts the localized sprite for KeyName into a UI Image. This happens at Start, whenever KeyName
 * changes, and on each language change raised by LocalizationManager.
 */
using UnityEngine;

/// <summary>
/// Localized UI.Image.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Cyvatix/Localization/Image")]
public class LocalizationImage : LocalizationObject
{
    [Tooltip("Ссылка на локализуемый Image.")]
    [SerializeField]
    private UnityEngine.UI.Image m_image;

    protected override void Start()
    {
        // Добывает Image, если он не задан.
        if (m_image == null)
            m_image = GetComponent<UnityEngine.UI.Image>();

        // Сообщение об ошибке, если Image не задан.
        if (m_image == null)
            Debug.LogWarning("Компонент Image не найден.");
        
        // Runs after the Image fallback, so the first UpdateValue already has a target.
        base.Start();
    }

    protected override bool UpdateValue()
    {
        if (m_image == null) return false;
        m_image.sprite = GlobalSingletonBehaviour<LocalizationManager>.Instance.GetSprite(KeyName);
        OnUpdated.Invoke(this);
        // True only when the manager returned a sprite; otherwise the Image is left with none.
        return m_image.sprite != null;
    }
}
