/*
 * A clickable ingredient plate for the bar. Init reads the ingredient's assemble time from config
 * and builds one BarOrder, which is reused for every click. Each accepted click raises countOrders
 * and posts that order as "OnBarOrder". The station's success and failure callbacks lower the
 * count and remove pointers.
 */
using System;
using System.Collections;
using UnityEngine;

public class BarPlate : InteractiveObject, INotificationCallback
{

    #region Fields
    [SerializeField]
    int ingredientValue;

    float timeCooking;
    BarOrder order;
    int countOrders;
    #endregion


    /// <summary>
    /// True while at least one posted order has not yet been called back.
    /// </summary>
    bool cooking
    {
        get
        {
            return countOrders > 0;
        }
    }

    /// <summary>
    /// Set on every plate by the station to the plate whose order is cooking, and set back to null
    /// when that order is done.
    /// </summary>
    public BarPlate CurrentCookPlate;

    #region PublicMethods

    public void Init()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "OnCleanAllPointers");
        timeCooking = Convert.ToSingle(GlobalSingletonBehaviour<ConfigsData>.I.GetIngredientPropertieValue(GameConst.GetIngredientWithValue(ingredientValue).SpriteId.ToLower(), "TimeAssemble"));
        order = new BarOrder(GameConst.GetIngredientWithValue(ingredientValue), timeCooking, this);
    }

    public void SuccessfulCallback()
    {
        countOrders--;
        CLeanLastPointer();
    }

    public void FailedCallback()
    {
        countOrders--;
        CleanPointer();
    }

    /// <summary>
    /// The plate that is cooking keeps exactly one pointer and moves it back above itself; any
    /// other plate returns all its pointers to the pool.
    /// </summary>
    public override void CleanAllPointers()
    {
        if(CurrentCookPlate == this)
        {
            while(pointers.Count>1)
            {
                CleanPointer();
            }
            if (pointers.Count>0)
            {
                pointers[0].transform.position = transform.position + pointerVericalOffset;
            }
        }
        else
        {
            int count = pointers.Count;
            for (int i = 0; i < count; i++)
            {
                var pointer = pointers[i];
                LocalSingletonBehaviour<ObjectPool>.I.FreeItem(pointer.gameObject);
            }
            pointers.Clear();
        }
    }
    #endregion
    #region PrivateMethods

    void OnCleanAllPointers(Notification notification)
    {
        CleanAllPointers();
    }

    protected override IEnumerator Processing()
    {
        // A click that isn't allowed clears pointers and posts no order.
        if (!CanClick)
        {
            ForceCleanAllPointes();
            yield break;
        }
        countOrders++;
        NotificationCenter.DefaultCenter().PostNotification(this, "OnBarOrder", order);
        yield return null;
    }
    #endregion
}
