/*
 * Tray holding one ready ingredient, shown on a SpriteRenderer and/or a UI Image. Init fills and
 * activates the tray. When the waiter arrives, Processing empties the tray and then posts
 * AddToInventory with the ingredient, plus the extra notification if one was given. IsFree reports
 * an empty tray, and Sort orders drawing by depth.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// Поднос: на нём лежит готовый ингредиент, официант забирает его по клику
public class TrayObject : InteractiveObject
{
    #region Fields
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private Image image;

    public float zOffset;

    private Ingredient ingredient;
    private string notificationName;
    #endregion

    #region UnityMethods
    protected override void Awake()
    {
        base.Awake();
        // Unassigned renderers are looked up among the children. Either one may stay null, and
        // ShowSprite then skips it.
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        }
        if (image == null)
        {
            image = GetComponentInChildren<Image>();
        }
    }
    #endregion

    #region PublicMethods
    public void Init(Ingredient ingredient)
    {
        Init(ingredient, null);
    }

    public void Init(Ingredient ingredient, string notificationName)
    {
        this.ingredient = ingredient;
        this.notificationName = notificationName;
        gameObject.SetActive(true);
        // A null notification name means only AddToInventory is posted on pickup.
        ShowSprite(LocalSingletonBehaviour<ResourcesManager>.I.GetIngridientSprite(ingredient));
    }

    public bool IsFree()
    {
        return ingredient == null;
    }

    // Порядок отрисовки по глубине (z) со сдвигом zOffset
    public void Sort()
    {
        if (spriteRenderer != null)
        {
            // Objects with smaller z draw on top. For example, z=3 with zOffset 0.4 gives
            // RoundToInt(-3.4) = -3, while z=-2 gives 2.
            spriteRenderer.sortingOrder = Mathf.RoundToInt(-(transform.position.z + zOffset));
        }
    }
    #endregion

    #region PrivateMethods
    // Официант забрал ингредиент: поднос освобождается до уведомлений, чтобы ожидающие его нашли
    protected override IEnumerator Processing()
    {
        CleanPointer();
        // An empty tray only frees its pointer and posts nothing.
        if (ingredient != null)
        {
            // Locals hold the ingredient and notification name, because the fields are cleared
            // before posting.
            Ingredient picked = ingredient;
            string pickedNotification = notificationName;
            ingredient = null;
            notificationName = null;
            ShowSprite(null);
            NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", picked);
            if (!string.IsNullOrEmpty(pickedNotification))
            {
                NotificationCenter.DefaultCenter().PostNotification(this, pickedNotification);
            }
        }
        yield return null;
    }

    private void ShowSprite(Sprite sprite)
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.sprite = sprite;
        }
        if (image != null)
        {
            image.sprite = sprite;
        }
    }
    #endregion
}
