// Заказ на баре: что готовить, сколько времени и кто заказал
public class BarOrder
{
    public BarOrder(Ingredient ingredient, float time, InteractiveObject sender)
    {
        Ingredient = ingredient;
        Time = time;
        Sender = sender;
    }

    public Ingredient Ingredient { get; }

    public float Time { get; }

    public InteractiveObject Sender { get; }
}
