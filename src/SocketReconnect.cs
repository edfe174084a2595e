/*
 * Counts a reconnect as done once LoginManager reports a successful login.
 */
namespace com.ralroria.socialpoker
{
    public class SocketReconnect : Reconnect
    {
        protected override bool IsReconnected()
        {
            return MonoBehaviorSingleton<LoginManager>.Instance.isLoginSuccess;
        }
    }
}
