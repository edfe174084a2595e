/// <summary>
/// Which button of a confirmation box was touched: left or right.
/// </summary>
public enum ButtonIndex
{
    Left,
    Right
}
