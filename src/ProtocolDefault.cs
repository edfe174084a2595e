/// <summary>
/// Holds the URL scheme that ServerAddressManager puts before each domain.
/// </summary>
public class ProtocolDefault : Singleton<ProtocolDefault>
{
    public string http = "http";
}
