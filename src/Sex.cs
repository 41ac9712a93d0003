/// <summary>
/// Gender of a character, with Unknown as the default zero value.
/// </summary>
public enum Sex
{
    Unknown,
    Boy,
    Girl
}
