// Stand-in for the GPU driver's interface: the driver and its GPUs can't be had here, so the
// driver's state is kept in a text file of Key=Value lines (see README.md).
using System;
using System.Collections.Generic;
using System.IO;

namespace HydraControlPanel
{
    static class GUIUtilsAdapter
    {
        public struct LucidApplicationConfiguration
        {
            public string strGameName;
            public string strFriendlyName;
            public bool bActive;
        }

        public static string m_strStateFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DriverState.txt");

        private static readonly string[] m_DefaultGames = { "Game=nightracer.exe|Night Racer|1", "Game=starfleet.exe|Star Fleet|1", "Game=castlesiege.exe|Castle Siege|1" };

        private static List<string> ReadLines(string strKey)
        {
            List<string> Lines = File.Exists(m_strStateFile) ? new List<string>(File.ReadAllLines(m_strStateFile)) : new List<string>();
            return strKey == null ? Lines : Lines.FindAll(strLine => strLine.StartsWith(strKey + "="));
        }

        // Replaces the lines of strKey with NewLines.
        private static bool Store(string strKey, IEnumerable<string> NewLines)
        {
            List<string> Lines = ReadLines(null);
            Lines.RemoveAll(strLine => strLine.StartsWith(strKey + "="));
            Lines.AddRange(NewLines);
            File.WriteAllLines(m_strStateFile, Lines.ToArray());
            return true;
        }

        private static bool GetFlag(string strKey, bool bDefault)
        {
            List<string> Lines = ReadLines(strKey);
            return Lines.Count == 0 ? bDefault : Lines[0] == strKey + "=1";
        }

        private static bool SetFlag(string strKey, bool bValue)
        {
            return Store(strKey, new string[] { strKey + (bValue ? "=1" : "=0") });
        }

        public static bool IsValidGPUConfiguration()
        {
            return GetFlag("GPU", true);
        }

        public static int GetApplicationSizeList()
        {
            return ReadLines("Game").Count;
        }

        public static bool LoadApplicationList(LucidApplicationConfiguration[] GameData, int nSize)
        {
            List<string> Games = ReadLines("Game");
            if (nSize != Games.Count)
                return false;

            for (int i = 0; i < nSize; i++)
            {
                string[] Fields = Games[i].Substring("Game=".Length).Split('|');
                GameData[i].strGameName = Fields[0];
                GameData[i].strFriendlyName = Fields[1];
                GameData[i].bActive = Fields[2] == "1";
            }
            return true;
        }

        public static bool SaveApplicationList(LucidApplicationConfiguration[] GameData, int nSize)
        {
            List<string> Games = new List<string>();
            for (int i = 0; i < nSize; i++)
            {
                Games.Add("Game=" + GameData[i].strGameName + "|" + GameData[i].strFriendlyName + "|" + (GameData[i].bActive ? "1" : "0"));
            }
            return Store("Game", Games);
        }

        public static bool ResetLucidLoaderConfiguration()
        {
            return Store("Game", m_DefaultGames);
        }

        public static bool CleanLucidLoaderConfiguration()
        {
            return Store("Game", new string[0]);
        }

        public static bool IsLucidActive()
        {
            return GetFlag("Active", false);
        }

        public static bool EnableLucid()
        {
            return SetFlag("Active", true);
        }

        public static bool DisableLucid()
        {
            return SetFlag("Active", false);
        }

        public static bool IsLucidIconEnabled()
        {
            return GetFlag("Icon", false);
        }

        public static bool EnableInGameIcon()
        {
            return SetFlag("Icon", true);
        }

        public static bool DisableInGameIcon()
        {
            return SetFlag("Icon", false);
        }

        public static bool ShouldEnableChangingGamesList()
        {
            return GetFlag("ChangeList", true);
        }

        // A trial check: the stand-in always answers that this is the demo version.
        public static bool IsDemoVersion()
        {
            return true;
        }
    }
}
