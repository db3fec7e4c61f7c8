/// <summary>
/// Time windows: today 0, week 1, all time 2, declared in reverse order.
/// </summary>
public enum GPBoardTimeSpan
{
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0
}
