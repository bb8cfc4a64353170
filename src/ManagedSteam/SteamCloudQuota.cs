/*
 * Value pair of total and still-available cloud storage, both counted in bytes.
 */
namespace ManagedSteam
{
	public struct SteamCloudQuota
	{
		public int TotalBytes;

		public int AvailableBytes;
	}
}
