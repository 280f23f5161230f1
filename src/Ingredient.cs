// Ингредиент: номер, имя (как в Levels.txt) и спрайт
public class Ingredient
{
    public Ingredient(int value, string name, string spriteId)
    {
        Value = value;
        Name = name;
        SpriteId = spriteId;
    }

    public int Value { get; }

    public string Name { get; }

    public string SpriteId { get; }
}
