/// <summary>
/// The kind of online match last chosen; saved in the settings file as its number.
/// </summary>
public enum EMatchType
{
}
