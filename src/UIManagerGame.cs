/*
 * Opens and closes the game scene's windows through the window manager: the hint panel, the level
 * result and the pause window. The hint's default place is read from the scene once on awake. A
 * request for a new hint while the old one is still closing is held in a coroutine until the close
 * ends. Pause sets LevelLoopManager.IsPause and opens or closes the pause window with it.
 */
using System;
using System.Collections;
using UnityEngine;
using RENDATIA;
using Audio = Cyvatix.Audio;

// Окна игровой сцены: подсказка, финиш уровня, пауза
public class UIManagerGame : LocalSingletonBehaviour<UIManagerGame>
{
    const string PANEL_HINT = "PanelHint";

    [SerializeField] private UIPanelHint panelHint;

    // место подсказки, вызванной без позиции: где она стоит в сцене
    private Vector3 defaultPositionHint;

    public override void DoAwake()
    {
        // Vector3 is copied by value, so later moves of the panel leave this default where the
        // scene placed it.
        defaultPositionHint = panelHint.transform.position;
    }

    #region PanelHint
    public void ShowPanelHint(string text, bool buttonExist, Action onAfterPanelOpen, Action onAfterPanelClose, Action onBeforePanelClose, bool canClickClose, bool timeClose, float delayClose)
    {
        ShowPanelHint(text, buttonExist, onAfterPanelOpen, onAfterPanelClose, onBeforePanelClose, defaultPositionHint, canClickClose, timeClose, delayClose);
    }

    public void ShowPanelHint(string text, bool buttonExist, Action onAfterPanelOpen, Action onAfterPanelClose, Action onBeforePanelClose, Vector3 position, bool canClickClose = false, bool timeClose = false, float delayClose = 1f)
    {
        // Wrapped in a closure so the same open-then-Init steps can run either at once or after
        // the closing hint has finished.
        Action show = () =>
        {
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(onAfterPanelOpen, null, PANEL_HINT, false, false);
            panelHint.Init(text, buttonExist, onAfterPanelClose, onBeforePanelClose, position, canClickClose, timeClose, delayClose);
        };
        // закрывающаяся подсказка сначала закрывается со своими колбэками, потом открывается новая
        if (LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsClosing(PANEL_HINT))
        {
            StartCoroutine(ShowAfterClose(show));
        }
        else
        {
            show();
        }
    }

    IEnumerator ShowAfterClose(Action show)
    {
        while (LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsClosing(PANEL_HINT))
        {
            yield return null;
        }
        // кадр на колбэк закрытия от менеджера окон
        yield return null;
        show();
    }

    public void ClosePanelHint()
    {
        // The hint is closed through the panel itself, and only when it is fully open; a hint that
        // is still opening or already closing is left alone.
        if (LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpen(PANEL_HINT))
        {
            panelHint.ClosePanel();
        }
    }

    public IEnumerator WaitForClosePanelHint()
    {
        return panelHint.WaitClose();
    }

    public Vector3 GetSizePanelHint()
    {
        Vector2 size = panelHint.GetSize();
        // The panel's 2D size is laid onto the x and z axes with y at 0; for example, a 300 by 120
        // panel gives (300, 0, 120).
        return new Vector3(size.x, 0f, size.y);
    }

    public void MovePanelHint(Vector3 delta)
    {
        panelHint.transform.position += delta;
    }
    #endregion

    // окно итога уровня по заработанному
    public void ShowPanelFinish()
    {
        int money = LocalSingletonBehaviour<LevelLoopManager>.I.MoneyLevel;
        Level level = LocalSingletonBehaviour<LevelLoopManager>.I.GetCurrentLevel();
        // Expert is tested before Goal. With Goal 100 and Expert 200, money 250 gives
        // PanelFinishExpert, 150 gives PanelFinishGoal and 90 gives PanelFinishFail; reaching a
        // threshold exactly counts.
        string name = money >= level.Expert ? "PanelFinishExpert" : money >= level.Goal ? "PanelFinishGoal" : "PanelFinishFail";
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, name, false, true);
    }

    // playSound - пауза кнопкой (со звуком клика), а не потерей фокуса
    public void SetPause(bool pause, bool playSound)
    {
        if (playSound)
        {
            Audio.AudioManager.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("buttonclick"), Audio.AudioManager.TypesAudioSource.Sfx, false);
        }
        LocalSingletonBehaviour<LevelLoopManager>.I.IsPause = pause;
        if (pause)
        {
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.OpenWindow(null, null, "PanelPause", false, true);
        }
        else
        {
            LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, null, "PanelPause", false, true);
        }
    }
}
