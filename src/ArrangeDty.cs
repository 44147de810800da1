/// <summary>
/// Plain holder for two public strings, Keys and Values, without logic.
/// </summary>
public class ArrangeDty
{
    public string Keys;
    public string Values;
}
