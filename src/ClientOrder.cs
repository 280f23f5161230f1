// Заказ клиента; Revealed - заказ уже назван официанту
public class ClientOrder
{
    public Ingredient ingredient;

    public ClientOrder(Ingredient ingredient)
    {
        this.ingredient = ingredient;
    }

    public bool Revealed { get; set; }
}
