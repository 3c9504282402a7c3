/*
 * Names the ways videos can be grouped, from none to folder.
 */
namespace Evvinor.Plugin.VideoManager
{
	public enum VideoGroupingKind
	{
		None,
		Year,
		Month,
		Day,
		Tag,
		Folder
	}
}
