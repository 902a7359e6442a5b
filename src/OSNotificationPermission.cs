/*
 * Notification permission states: NotDetermined is 0, Denied 1 and Authorized 2.
 */
using UnityEngine;

public enum OSNotificationPermission {
	NotDetermined,
	Denied,
	Authorized
}
