/*
 * Base for clickable scene objects that the waiter walks to. A click in the game scene takes a
 * pointer marker from the ObjectPool, stacks it above the object and enqueues the object with
 * QueueManager. Later, ProcessOrder runs the subclass's Processing, which by default frees the
 * oldest pointer. Notification handlers registered in Awake toggle CanClick, either for all
 * objects or by name, and place the tutorial arrow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

// Объект, к которому по клику идёт официант: клик ставит указатель и очередь к QueueManager
public class InteractiveObject : MonoBehaviour, IPointerDownHandler
{
    #region Fields
    [SerializeField]
    private string nameObject;
    [SerializeField]
    private Transform target;

    public bool CanClick = true;
    public List<GameObject> pointers = new List<GameObject>();

    /// <summary>
    /// Pointer n is placed at position + (0,0,100) + n*(0,0,50), where n is the count before
    /// adding. The first pointer sits at z+100, the second at z+150 and the third at z+200.
    /// </summary>
    protected Vector3 pointerVericalOffset = new Vector3(0f, 0f, 100f);
    protected bool processing;

    // сдвиг каждого следующего указателя
    private static readonly Vector3 pointerStep = new Vector3(0f, 0f, 50f);
    #endregion

    public string NameObject
    {
        // An empty nameObject falls back to the GameObject name, which the TurnOn, TurnOff and
        // arrow notifications compare against.
        get { return string.IsNullOrEmpty(nameObject) ? gameObject.name : nameObject; }
        set { nameObject = value; }
    }

    public Transform Target
    {
        // Without an assigned target, the object's own transform is used.
        get { return target != null ? target : transform; }
    }

    #region UnityMethods
    protected virtual void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "SetActiveAllObjects");
        NotificationCenter.DefaultCenter().AddObserver(this, "TurnOnObject");
        NotificationCenter.DefaultCenter().AddObserver(this, "TurnOffObject");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnRotateArrow");
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        // Clicks are ignored outside the game scene, whatever CanClick says.
        if (!TransitionManager.I.CurrentSceneIsGame())
        {
            return;
        }
        if (CanClick)
        {
            AddOrder();
        }
    }
    #endregion

    #region PublicMethods
    public IEnumerator ProcessOrder()
    {
        // processing stays true for the whole Processing coroutine, including any frames it
        // yields.
        processing = true;
        yield return Processing();
        processing = false;
    }

    public void CleanPointer()
    {
        // Pointers are removed oldest first, matching the order in which clicks queued them. Freed
        // pointers go back to the pool for reuse.
        if (pointers.Count > 0)
        {
            LocalSingletonBehaviour<ObjectPool>.I.FreeItem(pointers[0]);
            pointers.RemoveAt(0);
        }
    }

    public void CLeanLastPointer()
    {
        if (pointers.Count > 0)
        {
            LocalSingletonBehaviour<ObjectPool>.I.FreeItem(pointers[pointers.Count - 1]);
            pointers.RemoveAt(pointers.Count - 1);
        }
    }

    // Очередь QueueManager при правом клике перебирает сама и чистит после, поэтому здесь из неё не убираем
    public virtual void CleanAllPointers()
    {
        while (pointers.Count > 0)
        {
            CleanPointer();
        }
    }

    // Снимает все указатели и все оставшиеся заказы этого объекта в очереди
    public void ForceCleanAllPointes()
    {
        while (pointers.Count > 0)
        {
            CleanPointer();
        }
        LocalSingletonBehaviour<QueueManager>.I.RemoveTargetsFromQueue(this);
    }
    #endregion

    #region ProtectedMethods
    protected void AddOrder()
    {
        // The argument is an index into ObjectPool's items array.
        GameObject pointer = LocalSingletonBehaviour<ObjectPool>.I.GetItem(1);
        pointer.transform.position = transform.position + pointerVericalOffset + pointerStep * pointers.Count;
        pointers.Add(pointer);
        LocalSingletonBehaviour<QueueManager>.I.AddTargetToQueue(this);
    }

    protected virtual IEnumerator Processing()
    {
        CleanPointer();
        yield return null;
    }
    #endregion

    #region Handlers
    // protected: SendMessage находит их и у наследников
    protected void SetActiveAllObjects(Notification notification)
    {
        // The payload is unboxed directly, so it must be a bool; any other type throws.
        CanClick = (bool)notification.data;
    }

    protected void TurnOnObject(Notification notification)
    {
        // Non-string data becomes null here, which never equals NameObject, so nothing changes.
        if (NameObject.Equals(notification.data as string))
        {
            CanClick = true;
        }
    }

    protected void TurnOffObject(Notification notification)
    {
        if (NameObject.Equals(notification.data as string))
        {
            CanClick = false;
        }
    }

    protected void OnRotateArrow(Notification notification)
    {
        DataTutorialArrow data = notification.data as DataTutorialArrow;
        if (NameObject.Equals(data.NameObject))
        {
            LocalSingletonBehaviour<TutorialManager>.I.SetArrow(gameObject, data.SideArrow, data.OffsetArrow);
        }
    }
    #endregion
}
