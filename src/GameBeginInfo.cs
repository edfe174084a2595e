/// <summary>
/// Game-start data holding a Model.ActionInfo.
/// </summary>
public class GameBeginInfo
{
    public Model.ActionInfo acInfo;
}
