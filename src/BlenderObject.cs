/*
 * A click sets IsClicked and calls AddOrder. When Processing later runs, it takes the first fruit
 * the waiter carries and maps it to its juice. A coroutine then fills a progress bar for the blend
 * time and posts JuiceReady. IsWorking stays true from taking the fruit until SuccessfulCallback,
 * so clicks are refused in between. FailedCallback re-posts the same juice.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Блендер соковыжималки: официант кладёт в него несомый фрукт, блендер делает его сок и просит JuicerController поставить сок на поднос
public class BlenderObject : InteractiveObject, INotificationCallback
{
    #region Fields
    // 0 - время TimeAssemble сока из конфигов
    [SerializeField]
    private float timeBlending;

    private GameObject progressBarPoint;
    private Slider progressBar;
    private Ingredient juice;
    private AchievmentInfo achievmentInfo = new AchievmentInfo("cookfresh", 1, false, 1);

    public JuicerController JuicerController { get; set; }
    public bool IsWorking { get; private set; }
    public bool IsClicked { get; private set; }
    #endregion

    #region PublicMethods
    public void Init(GameObject progressBarPoint)
    {
        this.progressBarPoint = progressBarPoint;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        // Clicks outside the game scene are ignored.
        if (!TransitionManager.I.CurrentSceneIsGame())
        {
            return;
        }
        if (CanClick && !IsWorking && !IsClicked)
        {
            SimulateClick();
        }
    }

    public void SimulateClick()
    {
        // Set before AddOrder because Processing blends only while IsClicked is true.
        IsClicked = true;
        AddOrder();
    }

    public override void CleanAllPointers()
    {
        base.CleanAllPointers();
        IsClicked = false;
    }

    // Сок поставлен на поднос
    public void SuccessfulCallback()
    {
        IsWorking = false;
    }

    // Свободного подноса не было, теперь он освободился: пробуем снова
    public void FailedCallback()
    {
        PostJuiceReady();
    }

    public void DestroyProgressBar()
    {
        if (progressBar != null)
        {
            Destroy(progressBar.gameObject);
        }
        progressBar = null;
    }
    #endregion

    #region PrivateMethods
    protected override IEnumerator Processing()
    {
        CleanPointer();
        AgentController waiter = LocalSingletonBehaviour<QueueManager>.I.agentController;
        // Only the first item whose Name contains "_Fruit" is used; without one the click is spent
        // and nothing happens.
        Ingredient fruit = waiter.Inventory.Find(i => i.Name.Contains("_Fruit"));
        if (IsClicked && !IsWorking && fruit != null)
        {
            IsWorking = true;
            waiter.RemoveFromInventory(fruit);
            // сок фрукта: 001_Fruit01 -> 004_Juice01, 002 -> 005, 003 -> 006
            juice = GameConst.GetIngredientWithValue(fruit.Value + 3);
            StartCoroutine(Blending());
        }
        IsClicked = false;
        yield return null;
    }

    private IEnumerator Blending()
    {
        // A positive serialized value wins; otherwise the juice's TimeAssemble config value is
        // used. Convert.ToSingle turns a missing value (null) into 0, which skips the loop and
        // posts the juice at once.
        float time = timeBlending > 0f ? timeBlending : Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue(juice.SpriteId.ToLower(), "TimeAssemble"));
        // The bar is created once under progressBarPoint and reused by later blends; after
        // DestroyProgressBar the next blend makes a new one.
        if (progressBar == null && progressBarPoint != null && JuicerController != null && JuicerController.ProgressBar != null)
        {
            progressBar = Instantiate(JuicerController.ProgressBar, progressBarPoint.transform);
            progressBar.transform.localPosition = Vector3.zero;
        }
        if (progressBar != null)
        {
            progressBar.gameObject.SetActive(true);
        }
        float elapsed = 0f;
        while (elapsed < time)
        {
            elapsed += Time.deltaTime;
            if (progressBar != null)
            {
                // Fraction done, e.g. 1 s into a 2 s blend gives 0.5.
                progressBar.value = elapsed / time;
            }
            yield return null;
        }
        if (progressBar != null)
        {
            progressBar.gameObject.SetActive(false);
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfo);
        PostJuiceReady();
    }

    private void PostJuiceReady()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "JuiceReady", juice);
    }
    #endregion
}
