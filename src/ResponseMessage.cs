/// <summary>
/// Lists four response outcomes, with OK as the zero default.
/// </summary>
public enum ResponseMessage
{
	OK,
	ERROR,
	UNEXPECTED_RESULT,
	FAILED
}
