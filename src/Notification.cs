using UnityEngine;

/// <summary>
/// Message handed to observers: sender, name (also the handler method name) and optional payload.
/// </summary>
public class Notification
{
    public Component sender;
    public string name;
    public object data;

    public Notification(Component sender, string name, object data = null)
    {
        this.sender = sender;
        this.name = name;
        this.data = data;
    }
}
