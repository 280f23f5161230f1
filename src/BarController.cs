/*
 * Runs one bar cooking station. Plates post "OnBarOrder" notifications, and OnBarOrder appends
 * each one to a queue. The Worker coroutine moves the head of that queue into currentCookingOrder
 * when the sending plate still has pointers. The Cooking coroutine times that order, waits for a
 * free active tray, puts the ingredient on it, notifies listeners and the sender, then clears
 * currentCookingOrder so Worker can hand over the next one. Init reads the upgrade levels first,
 * then enables plates and trays and sets the speed multiplier before starting both endless
 * coroutines.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvatix.Core;
using Audio = Cyvatix.Audio;

public class BarController : ObjectController, IUpgradeObject
{
    #region Fields

    /// <summary>
    /// Trays that receive finished ingredients; only the first barTraiesNum entries are active.
    /// </summary>
    [SerializeField]
    private List<TrayObject> barTraies;

    [SerializeField]
    private Slider progressBar;

    /// <summary>
    /// Order sources; only the first barPlatesNum entries are activated and initialised by Init.
    /// </summary>
    [SerializeField]
    public List<BarPlate> BarPlates;

    /// <summary>
    /// Subtracted from the sending plate's z position to place the progress bar in front of it.
    /// </summary>
    [SerializeField]
    private float offsetProgressBar;

    [SerializeField]
    private GameObject pointArrow;

    /// <summary>
    /// FIFO of pending orders: OnBarOrder appends at the end, and only Worker removes, always at
    /// index 0.
    /// </summary>
    private List<BarOrder> orderQueue = new List<BarOrder>();
    private GameObject _grillEffect;
    private AchievmentInfo achievmentInfo;
    // Speed Modifier
    private float timeMultiplier;
    // Ingredient order
    private BarOrder currentCookingOrder;
    private List<Ingredient> readyOrders;

    // Upgrades
    private int barTraiesNum;
    private int barPlatesNum;
    private int barSpeedUpgrade;
    /// <summary>
    /// True from the "OnBarStartCooking" post until the sender's callback has run; read through
    /// IsCooking.
    /// </summary>
    private bool cooking;

    public bool IsCooking { get { return cooking; } }
    #endregion

    #region UnityMethods

    private void Awake()
    {
        // Built once and posted with "AchievmentHandler" after every completed order.
        achievmentInfo = new AchievmentInfo("cookmeat", 1, false, 1);
    }
    #endregion

    #region PublicMethods
    public void Init()
    {
        barPlatesNum = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Bar1PlatesNum");
        barTraiesNum = LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Bar1TraiesNum");
        // Clamped to 1..100, so the config key built below is always between "Bar1Speed_1" and
        // "Bar1Speed_100".
        barSpeedUpgrade = Mathf.Clamp(LocalSingletonBehaviour<UpgradesManager>.I.GetValueUpgradeWithName("Bar1Speed"), 1, 100);

        for (int i = 0; i < BarPlates.Count; i++)
        {
            var barPlate = BarPlates[i];
            // Same as i < barPlatesNum: with 4 plates and barPlatesNum 2, indices 0 and 1 are
            // shown and initialised, and 2 and 3 are hidden.
            if (i <= barPlatesNum - 1)
            {
                barPlate.gameObject.SetActive(true);
                barPlate.Init();
            }
            else
            {
                barPlate.gameObject.SetActive(false);
            }
        }
        SetTraies(barTraiesNum);
        // The multiplier comes from the config entry for the clamped speed level, read as an
        // object and converted to float.
        SetTimeMultiplier(System.Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(
            string.Format("Bar1Speed_{0}", barSpeedUpgrade), "TimeMultiplier")));

        readyOrders = new List<Ingredient>();

        // Registers for the notification that BarPlate.Processing posts; the private handler below
        // carries the same name.
        NotificationCenter.DefaultCenter().AddObserver(this, "OnBarOrder");

        StartCoroutine(Worker());
        StartCoroutine(Cooking());
    }

    /// <summary>
    /// Only toggles tray activity and leaves the barTraiesNum field unchanged; ShowUpgrade calls it
    /// for previews.
    /// </summary>
    public void SetTraies(int barTraiesNum)
    {
        for (int i = 0; i < barTraies.Count; i++)
        {
            var barTray = barTraies[i];
            if (i <= barTraiesNum - 1)
            {
                barTray.gameObject.SetActive(true);
            }
            else
            {
                barTray.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Cooking reads this once per order, so a change applies from the next order on.
    /// </summary>
    public void SetTimeMultiplier(float value)
    {
        timeMultiplier = value;
    }

    public void PreviewInit()
    {
        Init();
    }

    /// <summary>
    /// Only the tray count and speed names are handled; any other upgrade name, such as
    /// "Bar1PlatesNum", does nothing here.
    /// </summary>
    public void ShowUpgrade(UpgradeValue upgradeValue)
    {
        switch (upgradeValue.Name)
        {
            case "Bar1TraiesNum":
                SetTraies(upgradeValue.Value);
                break;
            case "Bar1Speed":
                SetTimeMultiplier(System.Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetObjectPropertieValue(
                    string.Format("Bar1Speed_{0}", upgradeValue.Value), "TimeMultiplier")));
                break;
        }
    }

    public GameObject GetArrowPoint()
    {
        return pointArrow;
    }
    #endregion

    #region PrivateMethods

    private void OnBarOrder(Notification notification)
    {
        // The "as" cast stores null when the payload is not a BarOrder.
        orderQueue.Add(notification.data as BarOrder);
    }

    private System.Collections.IEnumerator Worker()
    {
        while (true)
        {
            if (currentCookingOrder == null && orderQueue.Count > 0)
            {
                // An order whose plate no longer has pointers is dropped instead of cooked; if
                // that empties the queue, "OnOrdersQueueEmpty" is posted.
                if ((orderQueue[0].Sender as BarPlate).pointers.Count > 0)
                {
                    currentCookingOrder = orderQueue[0];
                    orderQueue.RemoveAt(0);
                }
                else
                {
                    orderQueue.RemoveAt(0);
                    if (orderQueue.Count == 0)
                    {
                        NotificationCenter.DefaultCenter().PostNotification(this, "OnOrdersQueueEmpty");
                    }
                }
            }
            yield return null;
        }
    }

    private System.Collections.IEnumerator Cooking()
    {
        float elapsed = 0f, timeCooking = 0f;
        int countBarTraies = barTraies.Count;
        while (true)
        {
            if (currentCookingOrder != null)
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "OnBarStartCooking", currentCookingOrder.Ingredient);
                cooking = true;
                //Activar acciones en estufa
                if (_grillEffect == null)
                {
                    _grillEffect = LocalSingletonBehaviour<ObjectPool>.I.GetItem(10);
                }
                _grillEffect.SetActive(true);

                foreach (var plate in BarPlates)
                {
                    // Every plate learns which plate is cooking; BarPlate.CleanAllPointers keeps
                    // one pointer on that plate.
                    plate.CurrentCookPlate = (currentCookingOrder.Sender as BarPlate);
                }

                SingletonGlobal<Audio::AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("bar_grill_work"), Audio::AudioManager.TypesAudioSource.Sfx, false);
                progressBar.gameObject.SetActive(true);
                var newPosBar = new Vector3(currentCookingOrder.Sender.transform.position.x, currentCookingOrder.Sender.transform.position.y, currentCookingOrder.Sender.transform.position.z - offsetProgressBar);
                progressBar.GetComponent<RectTransform>().position = newPosBar;
                elapsed = 0f;
                // Example: an order Time of 4 with a timeMultiplier of 0.5 gives 2 seconds, and
                // the slider rises from 0 toward 1 over that time.
                timeCooking = currentCookingOrder.Time * timeMultiplier;
                while (elapsed < timeCooking)
                {
                    elapsed += Time.deltaTime;
                    progressBar.value = elapsed / timeCooking;
                    yield return null;
                }
                // Posted before waiting when every active tray is occupied and nothing else is
                // queued.
                if (!AnyPlaceIsFree() && orderQueue.Count == 0)
                {
                    NotificationCenter.DefaultCenter().PostNotification(this, "OnOrdersQueueEmpty");
                }
                // Blocks here, frame by frame, until some active tray reports free.
                yield return WaitingPlace();
                countBarTraies = barTraies.Count;
                // The ingredient goes to the first tray in list order whose IsFree is true.
                for (int j = 0; j < countBarTraies; j++)
                {
                    if (barTraies[j].IsFree())
                    {
                        barTraies[j].Init(currentCookingOrder.Ingredient);
                        break;
                    }
                }
                NotificationCenter.DefaultCenter().PostNotification(this, "OnBarOrderComplete", currentCookingOrder.Ingredient);
                SingletonGlobal<Audio::AudioManager>.Instance.PlaySound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("bar_grill_ready"), Audio::AudioManager.TypesAudioSource.Sfx, false);
                SingletonGlobal<Audio::AudioManager>.Instance.StopSound(LocalSingletonBehaviour<ResourcesManager>.I.GetSfx("bar_grill_work"),0f);

                NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfo);
                (currentCookingOrder.Sender as INotificationCallback).SuccessfulCallback();
                cooking = false;
                //Desactivar acciones en estufa
                _grillEffect.SetActive(false);
                foreach (var plate in BarPlates)
                {
                    plate.CurrentCookPlate = null;
                }
                // Clearing this lets Worker pick up the next queued order on a following frame.
                currentCookingOrder = null;
                progressBar.gameObject.SetActive(false);
                if (orderQueue.Count == 0)
                {
                    NotificationCenter.DefaultCenter().PostNotification(this, "OnOrdersQueueEmpty");
                }
            }
            yield return null;
        }
    }

    private System.Collections.IEnumerator WaitingPlace()
    {
        bool freePlaceExist = false;
        // Checks once per frame and yields once more after finding a place, so the caller resumes
        // one frame later.
        while (!freePlaceExist)
        {
            freePlaceExist = AnyPlaceIsFree();
            yield return null;
        }
    }

    /// <summary>
    /// Counts only trays whose GameObject is active, so trays hidden by upgrades never count as
    /// free.
    /// </summary>
    private bool AnyPlaceIsFree()
    {
        for (int i = 0, count = barTraies.Count; i < count; i++)
            if (barTraies[i].gameObject.activeSelf && barTraies[i].IsFree())
                return true;

        return false;
    }
    #endregion
}
