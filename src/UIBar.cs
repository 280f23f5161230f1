/*
 * Drives a horizontal bar by sliding the fill image inside the background instead of resizing it.
 * Setting Value moves the fill at once and refreshes the label. When damping is on, a second damp
 * image eases towards the same spot every frame and hides itself once it is within ErrorDampValue,
 * which gives a trailing fill. The damp coroutine starts only in Start and ends for good once
 * DampEnable is cleared or the damp image is gone.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIBar : MonoBehaviour
{
    [SerializeField] private Image fill;
    [SerializeField] private Image background;
    [SerializeField] private Image dampFill;
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private bool dampEnable;
    [SerializeField] private float valueBar;
    [SerializeField] private float maxValueBar;
    [SerializeField] private float errorDampValue;
    [SerializeField] private float speedDamp = 1f;

    [SerializeField] private string template = string.Empty;

    public float SpeedDamp { get { return speedDamp; } set { speedDamp = value; } }
    public bool DampEnable { get { return dampEnable; } set { dampEnable = value; } }
    /// <summary>
    /// Assigning Value redraws with the stored template, so a template set through SetTextTemplate
    /// replaces the "value/max" label on every later change; changing MaxValueBar alone redraws
    /// nothing.
    /// </summary>
    public float Value { get { return valueBar; } set { valueBar = value; UpdateBar(template); } }
    public float MaxValueBar { get { return maxValueBar; } set { maxValueBar = value; } }
    public float ErrorDampValue { get { return errorDampValue; } set { errorDampValue = value; } }

    private void Start()
    {
        if (dampFill != null)
        {
            if (DampEnable)
            {
                dampFill.gameObject.SetActive(true);
                // Lines the damp image up with the fill, so it does not trail in from its layout
                // position on the first frame.
                dampFill.rectTransform.localPosition = fill.rectTransform.localPosition;
                dampFill.gameObject.SetActive(false);
                StartCoroutine(DampUpdater());
            }
            else
            {
                dampFill.gameObject.SetActive(false);
            }
        }
    }

    public void UpdateBar(string text = null)
    {
        if (this.text != null)
        {
            if (string.IsNullOrEmpty(text))
            {
                this.text.text = $"{Value}/{MaxValueBar}";
            }
            else
            {
                this.text.text = text;
            }
        }

        var posX = 0f;
        // The fill sits at minus the width when empty and at 0 when full. For example, Value 30 of
        // 100 with a width of 200 gives 0.3*200-200 = -140. MaxValueBar must be nonzero for the
        // float division to give a usable position.
        posX = Value / MaxValueBar * background.rectTransform.rect.width - background.rectTransform.rect.width;
        fill.rectTransform.localPosition = new Vector2(posX, 0);
    }

    public void SetTextTemplate(string template)
    {
        this.template = template;
    }

    private IEnumerator DampUpdater()
    {
        float pos = 0f;
        float deltaX = 0f;
        while (DampEnable && dampFill != null)
        {
            // Only the x offsets are compared; the bars are assumed to share their vertical
            // placement.
            deltaX = Mathf.Abs(dampFill.rectTransform.localPosition.x - fill.rectTransform.localPosition.x);
            if (deltaX <= ErrorDampValue)
            {
                dampFill.rectTransform.localPosition = fill.rectTransform.localPosition;
                dampFill.gameObject.SetActive(false);
            }
            else
            {
                dampFill.gameObject.SetActive(true);
                // The target is worked out from the damp image's own width. Lerp by
                // deltaTime*SpeedDamp closes a fixed fraction of the remaining gap: with SpeedDamp
                // 1 at 60 fps, about 1.7% per frame. The trail therefore slows as it nears the
                // fill and snaps to it once within ErrorDampValue.
                pos = Value / MaxValueBar * dampFill.rectTransform.rect.width - dampFill.rectTransform.rect.width;
                dampFill.rectTransform.localPosition = Vector2.Lerp(
                    dampFill.rectTransform.localPosition,
                    new Vector2(pos, dampFill.rectTransform.localPosition.y),
                    Time.deltaTime * SpeedDamp);
            }

            yield return null;
        }
    }
}
