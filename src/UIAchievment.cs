/*
 * Animates a pooled achievement pop-up. Init fills in the message and the icon, restores full
 * opacity and unit scale, and starts a coroutine. That coroutine flies the pop-up along a curve
 * from the start point to the end point while it fades in, then holds for timeStop seconds. It
 * then flies back to the start point while it fades out, raises IsDone, waits timePool seconds and
 * returns the GameObject to the ObjectPool. IsDone is true only during that last wait, because
 * Remove clears it before freeing the object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIAchievment : MonoBehaviour
{
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private Image iconAchievment;
    [SerializeField] private float speedIn;
    [SerializeField] private float speedOut;
    [SerializeField] private float timeStop;
    [SerializeField] private float timePool;
    [SerializeField] private TextMeshProUGUI description;

    public bool IsDone { get; set; }

    /// <summary>
    /// Needs to run on every reuse, because the fade-out of the previous run leaves alpha near
    /// zero; the icon is looked up by shortName and the index as text.
    /// </summary>
    public void Init(Vector3 startPos, Vector3 endPos, string message, int index, string shortName)
    {
        description.text = message;
        iconAchievment.sprite = LocalSingletonBehaviour<ResourcesManager>.I.GetAchievmentIcon(shortName, index.ToString());
        canvasGroup.alpha = 1;
        transform.localScale = Vector3.one;

        StartCoroutine(Move(startPos, endPos));
    }

    private System.Collections.IEnumerator Move(Vector3 startPos, Vector3 endPos)
    {
        yield return MoveToPoint(startPos, endPos, speedIn, true);
        yield return new WaitForSeconds(timeStop);
        yield return MoveToPoint(endPos, startPos, speedOut,false);
        // Raised before the pool wait, so code watching IsDone sees the pop-up as finished while
        // the object is still active.
        IsDone = true;
        yield return new WaitForSeconds(timePool);
        Remove();
    }

    private void Remove()
    {
        IsDone = false;
        LocalSingletonBehaviour<ObjectPool>.I.FreeItem(gameObject);
    }

    /// <summary>
    /// Steps along a quadratic Bezier whose control point sits at from.x and to.y, so the path
    /// bends rather than running straight. Progress is the summed length of speed*deltaTime steps
    /// divided by the straight-line distance. Example: from (0,0) to (300,-200) is about 360.6
    /// units, and at speed 600 and 60 fps each frame adds 10 units, about 0.028 of the curve. The
    /// loop stops once within 10 units of the target, so the last frame leaves alpha just short of
    /// 1 or 0.
    /// </summary>
    private System.Collections.IEnumerator MoveToPoint(Vector3 from, Vector3 to, float speed, bool isOpen)
    {
        // Identical points leave at once; the distance and startDistance divisions below would
        // otherwise be by zero.
        if (to.Equals(from))
            yield break;

        Vector3 fly_direction = to - from;
        float distance = fly_direction.magnitude;
        fly_direction.Normalize();

        Vector3 controlPoint = from + (fly_direction * (distance / 2f));
        controlPoint.x = from.x + 0.0001f;
        controlPoint.y = to.y + 0.0001f;

        float travelled = 0;
        Vector3 currValue = Vector3.zero;
        Vector3 currPos = from;
        var startDistance = Vector3.Distance(currPos, to);
        var currDistance = 0f;
        while (Vector3.Distance(currPos, to) > 10f)
        {
            currDistance = Vector3.Distance(currPos, to);
            if (isOpen)
            {
                // On the way in, alpha is the share of the gap already closed: 100 of 400 units
                // left gives 0.75. On the way out it is the share still left.
                canvasGroup.alpha = (startDistance-currDistance)/startDistance;
            }
            else
            {
                canvasGroup.alpha = currDistance/startDistance;
            }
            currValue = fly_direction * speed * Time.deltaTime;
            travelled += currValue.magnitude;
            currPos = Utils.GetBezier2Point(from, controlPoint, to, travelled / distance);
            transform.GetComponent<RectTransform>().localPosition = currPos;
            yield return 0;
        }
    }
}
