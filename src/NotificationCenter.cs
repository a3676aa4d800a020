using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Observers register for a notification name; a post sends that name as a message to each of them.
/// </summary>
public class NotificationCenter : MonoBehaviour
{
    private static NotificationCenter defaultCenter = null;
    private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    // Made on first use, and again once its object has been destroyed.
    public static NotificationCenter DefaultCenter
    {
        get
        {
            if (defaultCenter == null)
                defaultCenter = new GameObject("Default Notification Center").AddComponent<NotificationCenter>();
            return defaultCenter;
        }
    }

    public void AddObserver(Component observer, string name)
    {
        if (!observers.ContainsKey(name))
            observers[name] = new List<Component>();
        observers[name].Add(observer);
    }

    public void RemoveObserver(Component observer, string name)
    {
        if (observers.ContainsKey(name))
            observers[name].Remove(observer);
    }

    public void PostNotification(Component sender, string name)
    {
        if (!observers.ContainsKey(name))
            return;
        // Observers destroyed without removing themselves are skipped.
        foreach (Component observer in observers[name].ToArray())
            if (observer != null)
                observer.gameObject.SendMessage(name, sender, SendMessageOptions.DontRequireReceiver);
    }
}
