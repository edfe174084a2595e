// Stand-in of the Facebook SDK's sign-in: no Facebook here, signing in succeeds at once as the account `UserId`.
using System;

namespace Facebook.Unity
{
    public static partial class FB
    {
        public static string UserId = "100000000000001";

        public static void LogIn(Action<string> onLoggedIn)
        {
            onLoggedIn(UserId);
        }
    }
}
