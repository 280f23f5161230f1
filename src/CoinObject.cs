using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

// Монета оплаты у стола (ObjectPool, id 2): пока LevelLoopManager.CanTakeLoot, по клику официант забирает её в деньги уровня
public class CoinObject : InteractiveObject
{
    public int Payment;

    private AchievmentInfo achievmentInfo = new AchievmentInfo("takemoney", 1, false, 1);

    // забранная монета уходит в пул, когда официант её отпустил
    private void Update()
    {
        if (Payment == 0 && !processing)
        {
            LocalSingletonBehaviour<ObjectPool>.I.FreeItem(gameObject);
        }
    }

    // забранная монета (Payment 0) больше не кликается
    public override void OnPointerDown(PointerEventData eventData)
    {
        if (LocalSingletonBehaviour<LevelLoopManager>.I.CanTakeLoot && Payment > 0 && pointers.Count < 1)
        {
            base.OnPointerDown(eventData);
        }
    }

    protected override IEnumerator Processing()
    {
        CleanPointer();
        LevelLoopManager levelLoop = LocalSingletonBehaviour<LevelLoopManager>.I;
        levelLoop.MoneyLevel += Payment;
        levelLoop.LocalEarnedPiasters += Payment;
        Payment = 0;
        NotificationCenter.DefaultCenter().PostNotification(this, "OnCoinTaked", gameObject);
        NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", achievmentInfo);
        yield return null;
    }
}
