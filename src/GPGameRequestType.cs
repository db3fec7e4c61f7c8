/// <summary>
/// Request kinds: gift 1 and wish 2; no member has value zero.
/// </summary>
public enum GPGameRequestType
{
	TYPE_GIFT = 1,
	TYPE_WISH = 2
}
