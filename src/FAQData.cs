/// <summary>
/// One FAQ entry: an id, a title and its text.
/// </summary>
public class FAQData
{
    public int id;

    public string title;

    public string context;
}
