/*
 * Fills the yes/no question window. On either answer it closes the window, unpauses the level and
 * passes the choice to the stored callback.
 */
using System;
using TMPro;
using UnityEngine;
using RENDATIA;

// Окно вопроса "PanelShowBox" с кнопками да/нет
public class UIPanelBoxMessage : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI textMessage;
    [SerializeField] private TextMeshProUGUI textTitle;

    private Action<bool> callback;

    /// <summary>
    /// Init must run before any answer, since Answer invokes the callback stored here.
    /// </summary>
    public void Init(string text, string title, Action<bool> callback)
    {
        textMessage.text = text;
        textTitle.text = title;
        this.callback = callback;
    }

    public void Yes()
    {
        Answer(true);
    }

    public void No()
    {
        Answer(false);
    }

    void Answer(bool accept)
    {
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelShowBox", false, true);
        // открывший окно TutorialManager ставит уровень на паузу
        LocalSingletonBehaviour<LevelLoopManager>.I.IsPause = false;
        // The callback runs last, after the close has been requested and the pause lifted.
        callback(accept);
    }
}
