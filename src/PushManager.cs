/// <summary>
/// Keeps the last mobile push token it was given, replacing any earlier one.
/// </summary>
public class PushManager : Singleton<PushManager>
{
    public string FcmToken;

    public void UpdateMobilePushToken(string token)
    {
        FcmToken = token;
    }
}
