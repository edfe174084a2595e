/// <summary>
/// Singleton holding an account-binding screenshot flag and a uuid, with an empty Init.
/// </summary>
public class AccountBindingManager : MonoBehaviorSingleton<AccountBindingManager>
{
    public bool accountBindingScreenshootEnable;

    public string uuid;

    public override void Init()
    {
    }
}
