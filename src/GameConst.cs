/*
 * Static table of the game's ingredients, looked up by name or by numeric value.
 */
using System.Collections.Generic;

// Таблица ингредиентов игры
public static class GameConst
{
    /// <summary>
    /// Values are not contiguous: 8, 9 and 13 are absent, so lookups for those values return null.
    /// </summary>
    private static readonly List<Ingredient> ingredients = new List<Ingredient>
    {
        new Ingredient(1, "001_Fruit01", "001_Fruit01"),
        new Ingredient(2, "002_Fruit02", "002_Fruit02"),
        new Ingredient(3, "003_Fruit03", "003_Fruit03"),
        new Ingredient(4, "004_Juice01", "004_Juice01"),
        new Ingredient(5, "005_Juice02", "005_Juice02"),
        new Ingredient(6, "006_Juice03", "006_Juice03"),
        new Ingredient(7, "007_juice01_ice", "007_juice01_ice"),
        new Ingredient(10, "010_Meat01", "010_Meat01"),
        new Ingredient(11, "011_Meat02", "011_Meat02"),
        new Ingredient(12, "012_Meat01_Bread01", "012_Meat01_Bread01"),
        new Ingredient(14, "014_Meat01_Souse01", "014_Meat01_Souse01")
    };

    public static Ingredient GetIngredientWithName(string name)
    {
        // List.Find scans linearly and returns the first match, or null when none matches. For
        // example, GetIngredientWithValue(9) returns null.
        return ingredients.Find(i => i.Name == name);
    }

    public static Ingredient GetIngredientWithValue(int value)
    {
        return ingredients.Find(i => i.Value == value);
    }
}
