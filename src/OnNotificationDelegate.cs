/// <summary>
/// Callback signature that receives a single Notification.
/// </summary>
public delegate void OnNotificationDelegate(Notification note);
