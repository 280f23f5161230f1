using Platform;

// Связь с платформой магазина: достижения
public class GamePlatformManager : GlobalSingletonBehaviour<GamePlatformManager>
{
    public void UnlockAchievement(string id)
    {
        AchievementService.Unlock(id);
    }
}
