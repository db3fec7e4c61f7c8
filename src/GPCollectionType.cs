/// <summary>
/// Collection choice: global is 0, friends is 1.
/// </summary>
public enum GPCollectionType
{
	GLOBAL = 0,
	FRIENDS = 1
}
