using System.Collections;
using UnityEngine;

// Корзина с фруктами (Fruitbin1..3): официант, подойдя по клику, берёт её фрукт
public class FruitbinController : InteractiveObject
{
    [SerializeField]
    private int ingredientValue;

    protected override IEnumerator Processing()
    {
        CleanPointer();
        NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", GameConst.GetIngredientWithValue(ingredientValue));
        yield return null;
    }
}
