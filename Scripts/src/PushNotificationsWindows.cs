/*
 * Empty subclass giving Pushwoosh a Windows-specific component name.
 */
using UnityEngine;

public class PushNotificationsWindows : Pushwoosh {
}
