// Туториал уровня: запуск, подписки на уведомления и остановка
public interface ITutorialImplementation
{
    bool IsWork { get; set; }

    void Launch();

    void StartObserve(string nameObserve);

    void StopObserve(string nameObserve);

    void StopAllObserves();

    void StopTutorial();
}
