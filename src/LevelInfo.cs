// Уровень кнопки карты и его сохранённый результат
public class LevelInfo
{
    public LevelInfo(DumpLevel dumpLevel, Level level)
    {
        DumpLevel = dumpLevel;
        Level = level;
    }

    public DumpLevel DumpLevel { get; }

    public Level Level { get; }

    // пройден, если результат не ниже цели уровня
    public bool IsPassed()
    {
        return DumpLevel != null && DumpLevel.Scores >= Level.Goal;
    }
}
