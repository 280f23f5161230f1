/*
 * Runs a tutorial hint panel through HGL_WindowManager. Init stores the close callbacks, the text
 * and the screen position, and sets whether a tap may close the panel. When taps are allowed,
 * Update closes the panel on mouse-button release, unless the "PanelShowBox" window is open or
 * opening. ClosePanel asks the window manager to close "PanelHint", passing onBeforePanelClose and
 * OnPanelClose as its callbacks. The closing flag turns repeated requests into one, and WaitClose
 * lets a coroutine wait until OnPanelClose has run.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class UIPanelHint : MonoBehaviour
{
    private System.Action onAfterPanelClose;
    private System.Action onBeforePanelClose;
    [SerializeField] private TextMeshProUGUI textHint;
    [SerializeField] private GameObject button;
    private bool canClickClose;
    private IEnumerator coroutineDelayClose;
    private bool closing;
    private bool closed;

    public void Init(
        string textHint,
        bool buttonExist,
        System.Action onAfterPanelClose,
        System.Action onBeforePanelClose,
        Vector3 position,
        bool canClickClose,
        bool timeClose,
        float delayClose = 1f,
        bool isMinigame = false)
    {
        this.onAfterPanelClose = onAfterPanelClose;
        this.onBeforePanelClose = onBeforePanelClose;
        this.textHint.text = textHint;
        this.canClickClose = canClickClose;
        // Both flags are reset, so a panel that is initialised again can close again and WaitClose
        // blocks again.
        closing = false;
        closed = false;
        transform.GetComponent<RectTransform>().position = position;
        // The close button is visible only when tap-to-close is allowed.
        button.gameObject.SetActive(canClickClose);
        if (timeClose)
        {
            coroutineDelayClose = DelayClose(delayClose);
            StartCoroutine(coroutineDelayClose);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (canClickClose && !LocalSingletonBehaviour<HGL.HGL_WindowManager>.I.IsOpenOrOpening("PanelShowBox"))
        {
            if (Input.GetMouseButtonUp(0))
            {
                ClosePanel();
            }
        }
    }

    public void UpTutorialArrowAction()
    {
        if (LocalSingletonBehaviour<TutorialManager>.I.ArrowTutorial == null)
            return;

        LocalSingletonBehaviour<TutorialManager>.I.ArrowTutorial.transform.SetAsLastSibling();
    }

    public void SkipTutorial()
    {
        LocalSingletonBehaviour<TutorialManager>.I.StopTutorialsImplementation();
        ClosePanel();
    }

    public void ClosePanel()
    {
        // Requests are ignored while the hint window is still opening or a close is already under
        // way. StopAllCoroutines then ends a pending delayed close, so it cannot issue a second
        // request.
        if (LocalSingletonBehaviour<HGL.HGL_WindowManager>.I.IsOpening("PanelHint") || closing)
        {
            return;
        }
        StopAllCoroutines();
        closing = true;
        LocalSingletonBehaviour<HGL.HGL_WindowManager>.I.CloseWindow(onBeforePanelClose, OnPanelClose, "PanelHint", false, false);
    }

    private void OnPanelClose()
    {
        // The after-close callback is cleared after it runs, so it fires at most once per Init.
        if (onAfterPanelClose != null)
        {
            onAfterPanelClose();
            onAfterPanelClose = null;
        }
        closed = true;
    }

    private IEnumerator DelayClose(float delayClose)
    {
        yield return new WaitForSeconds(delayClose);
        ClosePanel();
        coroutineDelayClose = null;
    }

    /// <summary>
    /// Yields one frame at a time until OnPanelClose has run; if the panel is never closed, it
    /// never finishes.
    /// </summary>
    public IEnumerator WaitClose()
    {
        while (!closed)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Returns sizeDelta, which matches the drawn size only when the anchors coincide.
    /// </summary>
    public Vector2 GetSize()
    {
        return new Vector2(GetComponent<RectTransform>().sizeDelta.x, GetComponent<RectTransform>().sizeDelta.y);
    }
}
