/// <summary>
/// Plain holder for three public prop strings, without logic.
/// </summary>
public class PropCacheData
{
    public string PropInfo;
    public string PropType;
    public string PropItem;
}
