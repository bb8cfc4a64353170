/*
 * Plain value pair of a cloud file's name and its size.
 */
namespace ManagedSteam
{
	public struct SteamCloudFileInfo
	{
		public string FileName;

		public int FileSize;
	}
}
