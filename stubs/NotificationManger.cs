// Stand-in for the phone's local-notification service: it schedules nothing and says what was asked.
using UnityEngine;

public class NotificationManger : MonoBehaviour
{
    public static NotificationManger instance;

    void Awake()
    {
        instance = this;
    }

    public void PowerNotification(int power)
    {
        Debug.Log("Notification asked for power " + power);
    }
}
