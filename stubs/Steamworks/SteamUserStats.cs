// Stand-in for Steamworks.NET's SteamUserStats, SteamUtils and SteamFriends, answered by the local client.
using System;

namespace Steamworks
{
    public static class SteamUserStats
    {
        /// Queues the stats-received callback; false when the client is not running.
        public static bool RequestCurrentStats()
        {
            if (!SteamAPI.Initialized) return false;
            SteamAPI.Queue(new UserStatsReceived_t { m_nGameID = SteamAPI.AppId.m_AppId, m_eResult = EResult.k_EResultOK });
            return true;
        }

        public static bool SetAchievement(string name)
        {
            if (!SteamAPI.Initialized) return false;
            if (SteamAPI.Achievements.Add(name))
                SteamAPI.UnstoredAchievements.Add(name);
            return true;
        }

        public static bool GetAchievement(string name, out bool achieved)
        {
            achieved = SteamAPI.Achievements.Contains(name);
            return SteamAPI.Initialized;
        }

        /// The local client has no partner-site texts: the name is the API name, other keys are empty.
        public static string GetAchievementDisplayAttribute(string name, string key)
        {
            return key == "name" ? name : string.Empty;
        }

        /// Stores the session: queues the stored callback and one per achievement newly set.
        public static bool StoreStats()
        {
            if (!SteamAPI.Initialized) return false;
            ulong game = SteamAPI.AppId.m_AppId;
            SteamAPI.Queue(new UserStatsStored_t { m_nGameID = game, m_eResult = EResult.k_EResultOK });
            foreach (string name in SteamAPI.UnstoredAchievements)
                SteamAPI.Queue(new UserAchievementStored_t { m_nGameID = game, m_rgchAchievementName = name });
            SteamAPI.UnstoredAchievements.Clear();
            return true;
        }
    }

    public static class SteamUtils
    {
        public static AppId_t GetAppID() { return SteamAPI.AppId; }
    }

    public static class SteamFriends
    {
        /// The persona of the local client is the signed-in user.
        public static string GetPersonaName() { return Environment.UserName; }
    }
}
