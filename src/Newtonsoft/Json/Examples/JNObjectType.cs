/*
 * Declares a two-value enum that tells a base class from a subclass.
 */
namespace Newtonsoft.Json.Examples
{
	public enum JNObjectType
	{
		BaseClass = 0,
		SubClass = 1
	}
}
