/// <summary>
/// Log levels rising with severity, from verbose 0 to error 3.
/// </summary>
public enum GPLogLevel
{
	VERBOSE = 0,
	INFO = 1,
	WARNING = 2,
	ERROR = 3
}
