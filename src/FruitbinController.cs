// Корзина с фруктами (Fruitbin1..3): официант подходит к ней по клику
public class FruitbinController : InteractiveObject
{
}
