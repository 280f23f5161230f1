using System.Collections.Generic;

// Клиент: тип, время ожидания, задержка появления и заказы
public class Client
{
    public Client(int type, int time, int delay, List<ClientOrder> orders)
    {
        Type = type;
        Time = time;
        Delay = delay;
        Orders = orders;
    }

    public int Type { get; }

    public int Time { get; }

    public int Delay { get; }

    public List<ClientOrder> Orders { get; }
}
