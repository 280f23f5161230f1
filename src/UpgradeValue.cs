// Улучшение объекта: имя и уровень
public class UpgradeValue
{
    public UpgradeValue(string name, int value)
    {
        Name = name;
        Value = value;
    }

    public string Name { get; }

    public int Value { get; }
}
