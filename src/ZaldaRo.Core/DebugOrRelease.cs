/*
 * Names the two build configurations, Debug and Release, as an enum.
 */
namespace ZaldaRo.Core
{
	public enum DebugOrRelease
	{
		Debug,
		Release
	}
}
