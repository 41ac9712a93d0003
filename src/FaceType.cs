/// <summary>
/// Eight face styles, four for boys and four for girls.
/// </summary>
public enum FaceType
{
    BB_Boy,
    Adult_Boy,
    Jewel_Boy,
    Square_Boy,
    BB_Girl,
    Adult_Girl,
    Jewel_Girl,
    Square_Girl
}
