using UnityEngine;

// Запуск сцены игры или магазина: уровень из TransitionManager, улучшения, заказы, обучение, сирена и цикл уровня
public class LevelInitManager : LocalSingletonBehaviour<LevelInitManager>
{
    [SerializeField] private CharacterSpriteController characterSpriteController;

    public Level CurrentLevel { get; private set; }

    public CharacterSpriteController CharacterSpriteController { get { return characterSpriteController; } }

    public override void DoAwake()
    {
        GlobalSingletonBehaviour<LevelsData>.I.LoadLevels();
        CurrentLevel = GlobalSingletonBehaviour<LevelsData>.I.GetLevel(GlobalSingletonBehaviour<TransitionManager>.I.TargetLevel);
    }

    private void Start()
    {
        TransitionManager transition = GlobalSingletonBehaviour<TransitionManager>.I;
        bool isShop = !transition.CurrentSceneIsGame();
        LocalSingletonBehaviour<UpgradesManager>.I.DoInit(transition.GetFinalUpgrades(GlobalSingletonBehaviour<UserData>.I.GetUpgrades(transition.GetCurrentSceneWorld()), CurrentLevel.ObjectsUpgrades), isShop);

        if (isShop)
        {
            // обучение магазина - при первом заходе в магазин (уровень 2), если обучение не выключено
            if (LocalSingletonBehaviour<TutorialManager>.I != null && CurrentLevel.Number == 2 && !GlobalSingletonBehaviour<UserData>.I.GetTutorialTurnState())
            {
                LocalSingletonBehaviour<TutorialManager>.I.DoInit("Shop");
                LocalSingletonBehaviour<TutorialManager>.I.LaunchTutorialImplementation();
            }
            return;
        }

        LocalSingletonBehaviour<AchievementManager>.I.DoInit();
        LocalSingletonBehaviour<OrdersManager>.I.DoInit();
        LocalSingletonBehaviour<TutorialManager>.I.DoInit(CurrentLevel.Number.ToString("00"));
        // сирена запускает обучение; оно должно успеть подписаться на OnLevelStart из DoInit цикла уровня.
        // Корутина идёт на самой сирене, чтобы StopSiren её останавливал
        LocalSingletonBehaviour<SirenUpgradesManager>.I.StartCoroutine(LocalSingletonBehaviour<SirenUpgradesManager>.I.DoInit());
        LocalSingletonBehaviour<LevelLoopManager>.I.DoInit(CurrentLevel);
    }
}
