// Stand-in for the Prime31 RestKit utilities: MenuHandler.6.cs imports the namespace
// com.P31.RestKit.Utils (for DateUtils) but calls none of its members, so the class is empty.
namespace com.P31.RestKit.Utils
{
	public static class DateUtils
	{
	}
}
