/*
 * Sends custom events to Unity Analytics by name, with the enum overload using the member's name,
 * and flushes queued events when disabled.
 */
using UnityEngine.Analytics;
using UnityEngine;

public class unity_analytics : Singleton<unity_analytics>  {

    public enum EventName 
    {
        BtStory,
        BtEndless,
        BtFruit,
        BtSettings,
        BtAchivement,
        BtScore,
        Death,
        DeatFruit
    }

    public void CustomEvent(EventName name) {
        Analytics.CustomEvent(name.ToString ());
    }   

    public void CustomEvent(string name) {
        Analytics.CustomEvent(name);
    }

    void OnDisable()
    {
        Analytics.FlushEvents();
    }
}
