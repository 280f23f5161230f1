/*
 * Process-wide observer registry, created lazily by DefaultCenter. Observers register per
 * notification name. PostNotification drops destroyed observers and then calls SendMessage with
 * that name on each observer's GameObject, passing a Notification. As a result, the handler is any
 * method with the notification's name on any component of that object.
 */
using System.Collections.Generic;
using UnityEngine;

// Рассылает уведомления наблюдателям: обработчик ищется по имени уведомления через SendMessage
public class NotificationCenter
{
    private static NotificationCenter defaultCenter;

    private Dictionary<string, List<Component>> notifications = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter()
    {
        if (defaultCenter == null)
        {
            defaultCenter = new NotificationCenter();
        }
        return defaultCenter;
    }

    public void AddObserver(Component observer, string name)
    {
        List<Component> observers;
        if (!notifications.TryGetValue(name, out observers))
        {
            observers = new List<Component>();
            notifications.Add(name, observers);
        }
        // Registering the same observer twice for one name is ignored.
        if (!observers.Contains(observer))
        {
            observers.Add(observer);
        }
    }

    public void RemoveObserver(Component observer, string name)
    {
        List<Component> observers;
        // An unknown name or an unregistered observer leaves the registry unchanged.
        if (notifications.TryGetValue(name, out observers))
        {
            observers.Remove(observer);
        }
    }

    public void PostNotification(Component sender, string name, object data = null)
    {
        List<Component> observers;
        if (!notifications.TryGetValue(name, out observers))
        {
            return;
        }
        // уничтоженные наблюдатели выбывают
        observers.RemoveAll(x => x == null);
        var notification = new Notification(sender, name, data);
        var notified = new HashSet<GameObject>();
        // The loop iterates over a copy, so handlers that add or remove observers during a post do
        // not break it. An observer removed mid-post is still messaged this time.
        foreach (var observer in observers.ToArray())
        {
            // SendMessage вызывает обработчик у всех компонентов объекта, поэтому один раз на объект
            if (observer != null && notified.Add(observer.gameObject))
            {
                // DontRequireReceiver lets the post reach objects without a matching method
                // without raising an error.
                observer.SendMessage(name, notification, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
