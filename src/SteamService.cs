/// <summary>
/// The game's side of the Steam services: the medal times that the leaderboards and results go by.
/// </summary>
public static class SteamService
{
    /// <summary>
    /// The medal times of the 14 campaign levels, indexed by level ID - 2 (the first level is 0).
    /// </summary>
    public static TimeTable TimeTableCampaign = CreateCampaignTable();

    private static TimeTable CreateCampaignTable()
    {
        // Gold and silver time of each level, in seconds.
        int[,] times =
        {
            {  60,  90 }, {  75, 110 }, {  90, 135 }, { 120, 180 }, { 150, 210 }, { 140, 200 }, { 180, 255 },
            { 210, 300 }, { 200, 285 }, { 240, 330 }, { 270, 375 }, { 255, 360 }, { 300, 420 }, { 360, 500 },
        };

        TimeTable table = new TimeTable();
        table.Gold = new TimeEntry[times.GetLength(0)];
        table.Silver = new TimeEntry[times.GetLength(0)];
        for (int i = 0; i < times.GetLength(0); i++)
        {
            table.Gold[i] = Entry(times[i, 0]);
            table.Silver[i] = Entry(times[i, 1]);
        }
        return table;
    }

    private static TimeEntry Entry(int seconds)
    {
        TimeEntry entry = new TimeEntry();
        entry.Minutes = seconds / 60;
        entry.Seconds = seconds % 60;
        return entry;
    }
}
