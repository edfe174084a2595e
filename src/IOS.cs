/// <summary>
/// Empty classes IOS and FeatureImage, with no members.
/// </summary>
public class IOS
{
}

public class FeatureImage
{
}
