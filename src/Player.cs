/// <summary>
/// Holds the logged-in user's id, login type, token, seat flag and chips in one shared instance;
/// IsMe compares an id with this user's.
/// </summary>
public class Player : Singleton<Player>
{
    public uint UserId { get; set; }
    public string FacebookId { get; set; }
    public Config.LoginType PlayerLoginType { get; set; }
    public string Token { get; set; }
    public bool IsSitdown { get; set; }
    public ulong GameChips { get; set; }
    public bool isLogout;

    public bool IsMe(uint userId)
    {
        return userId == UserId;
    }
}
