/// <summary>
/// Two integer constants, 1 and 2, naming kinds of data refresh.
/// </summary>
public class ExtraResponseIds {
    public const int RefreshSimpleData = 1;
    public const int RefreshMultiData = 2;
}
