using System.Collections.Generic;

// Стол уровня и его клиенты по порядку
public class Table
{
    public Table(string tag, int number, List<Client> clients)
    {
        Tag = tag;
        Number = number;
        Clients = clients;
    }

    public string Tag { get; }

    public int Number { get; }

    public List<Client> Clients { get; }
}
