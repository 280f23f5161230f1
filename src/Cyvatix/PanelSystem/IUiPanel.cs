/*
 * Contract for a panel shown and hidden by animator trigger names, with switchable raycast
 * blocking.
 */
using UnityEngine;

namespace Cyvatix.PanelSystem
{
    // Панель окна: показ/скрытие через триггеры аниматора
    public interface IUiPanel
    {
        CanvasGroup CanvasGroup { get; }

        bool IsShowed { get; }

        void Show(string trigger);

        void Hide(string trigger);

        void SetInteractive(bool blocksRaycasts);
    }
}
