using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Блендер соковыжималки: по приходу официанта делает сок и просит JuicerController поставить его на поднос
public class BlenderObject : InteractiveObject, INotificationCallback
{
    #region Fields
    // 0 - время TimeAssemble сока из конфигов
    [SerializeField]
    private float timeBlending;

    private GameObject progressBarPoint;
    private Slider progressBar;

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
        if (IsClicked && !IsWorking)
        {
            IsClicked = false;
            IsWorking = true;
            StartCoroutine(Blending());
        }
        yield return null;
    }

    private IEnumerator Blending()
    {
        Ingredient juice = GameConst.GetIngredientWithName("004_Juice01");
        float time = timeBlending > 0f ? timeBlending : Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue(juice.SpriteId.ToLower(), "TimeAssemble"));
        if (progressBar == null && progressBarPoint != null && JuicerController != null && JuicerController.ProgressBar != null)
        {
            progressBar = Instantiate(JuicerController.ProgressBar, progressBarPoint.transform);
            progressBar.transform.localPosition = Vector3.zero;
        }
        if (progressBar != null)
        {
            progressBar.gameObject.SetActive(true);
        }
        float deltaTime = 0f;
        while (deltaTime < time)
        {
            deltaTime += Time.deltaTime;
            if (progressBar != null)
            {
                progressBar.value = deltaTime / time;
            }
            yield return null;
        }
        if (progressBar != null)
        {
            progressBar.gameObject.SetActive(false);
        }
        PostJuiceReady();
    }

    private void PostJuiceReady()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "JuiceReady", GameConst.GetIngredientWithName("004_Juice01"));
    }
    #endregion
}
