/*
 * Keeps an in-memory list of per-application configuration records that is filled from
 * GUIUtilsAdapter, edited by the panel, and written back through the same adapter. Load creates
 * m_GameConfigData, so the list methods depend on it having run first. AddGame and RemoveGame
 * re-sort the list with FriendlyNameCompareClass after each change. Save copies the list into an
 * array for SaveApplicationList. The remaining methods pass enable, icon and version queries
 * straight to the adapter, and ValidateName and the two Exists checks test a candidate name
 * against the rules and the current list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace HydraControlPanel
{
    class LucidConfiguration : LucidBaseConfiguration
    {

        /// <summary>
        /// Holds LucidApplicationConfiguration entries as object; readers cast each element back,
        /// so an element of any other type would make those casts throw.
        /// </summary>
        public ArrayList m_GameConfigData;

        public bool CleanLucidLoaderConfiguration()
        {
            return GUIUtilsAdapter.CleanLucidLoaderConfiguration();
        }

        public bool Load()
        {
            // Check here if there's a valid GPU. if not, we should exit the function and report no valied gpu. This is required to ensure that if the GPU is removed, the panel will display cards properly
            if (!GUIUtilsAdapter.IsValidGPUConfiguration())
            {
                // Leaves a fresh empty list rather than the previous contents, so Count is 0 after
                // a false return.
                m_GameConfigData = new ArrayList();
                return false;
            }

            int GameListSize = GUIUtilsAdapter.GetApplicationSizeList();

            // A zero count triggers one reset of the loader configuration and one re-query; if it
            // is still zero, the list stays empty and Load still returns true.
            if (GameListSize == 0)
            {
                GUIUtilsAdapter.ResetLucidLoaderConfiguration();
                GameListSize = GUIUtilsAdapter.GetApplicationSizeList();
            }

            m_GameConfigData = new ArrayList();

            if (GameListSize != 0)
            {
                GUIUtilsAdapter.LucidApplicationConfiguration[] GameData = new GUIUtilsAdapter.LucidApplicationConfiguration[GameListSize];

                // init the string in memory, because maybe we didn't allocate space in the memory for the strings
                for (int i = 0; i < GameListSize; i++)
                {
                    // Each name starts as a 256-character string of '\0' characters.
                    GameData[i].strGameName = new string(new char[256]);
                    GameData[i].strFriendlyName = new string(new char[256]);
                }

                // load the GameData to app
                if (GUIUtilsAdapter.LoadApplicationList(GameData, GameListSize))
                {
                    // If LoadApplicationList reports failure, nothing is added, yet Load still
                    // returns true. Entries are added in adapter order and are not sorted here.
                    m_GameConfigData.AddRange(GameData);
                }               
            }

            return true;
        }

        /// <summary>
        /// Appends the entry and re-sorts the whole list by friendly name, so afterwards entries
        /// with null friendly names come first. Always returns true.
        /// </summary>
        public bool AddGame(GUIUtilsAdapter.LucidApplicationConfiguration newApp)
        {
            m_GameConfigData.Add(newApp);

            IComparer myComparer = new FriendlyNameCompareClass();
            m_GameConfigData.Sort(myComparer);

            return true;
        }

        public bool RemoveGame(GUIUtilsAdapter.LucidApplicationConfiguration rmApp)
        {
            // ArrayList.Remove drops only the first element equal to rmApp under its Equals and
            // does nothing if none matches; the method returns true either way.
            m_GameConfigData.Remove(rmApp);
            IComparer myComparer = new FriendlyNameCompareClass();
            m_GameConfigData.Sort(myComparer);
            return true;
        }
        
        // debug function
        private void DebugDumpGameList(GUIUtilsAdapter.LucidApplicationConfiguration[] GameConfigData, int nGameListSize)
        {
            // nGameListSize must not exceed the array length, or indexing throws
            // IndexOutOfRangeException.
            for (int i = 0; i < nGameListSize; i++)
            {
                System.Diagnostics.Trace.WriteLine("================================");
                System.Diagnostics.Trace.WriteLine(i.ToString() + ": " + GameConfigData[i].strGameName);
                System.Diagnostics.Trace.WriteLine(i.ToString() + ": " + GameConfigData[i].strFriendlyName);
                System.Diagnostics.Trace.WriteLine(i.ToString() + ": " + GameConfigData[i].bActive.ToString());
                System.Diagnostics.Trace.WriteLine("================================");
            }
        }
        
        public bool Save(bool bEnable)
        {
           int GameListSize = m_GameConfigData.Count;
           // The array is sized from the current count, and CopyTo fills it in list order, so the
           // adapter receives the entries sorted as they are now.
           GUIUtilsAdapter.LucidApplicationConfiguration[] GameConfigData = new GUIUtilsAdapter.LucidApplicationConfiguration[GameListSize];
           m_GameConfigData.CopyTo(GameConfigData);
           return GUIUtilsAdapter.SaveApplicationList(GameConfigData, GameListSize);
        }

        public bool IsCanConfigureEnableOption()
        {
            // Always true, whatever the adapter state.
            return true;
        }

        public bool IsEnabled()
        {
            return GUIUtilsAdapter.IsLucidActive();
        }

        public bool Enable()
        {
            return GUIUtilsAdapter.EnableLucid();
        }

        public bool Disable()
        {
            return GUIUtilsAdapter.DisableLucid();
        }

        public bool EnableInGameIcon()
        {
            return GUIUtilsAdapter.EnableInGameIcon();
        }

        public bool DisableInGameIcon()
        {
            return GUIUtilsAdapter.DisableInGameIcon();
        }

        public bool IsInGameIconEnabled()
        {
            return GUIUtilsAdapter.IsLucidIconEnabled();
        }

        public bool IsDemoVersion()
        {
            return GUIUtilsAdapter.IsDemoVersion();
        }

        public bool ShouldEnableChangingGamesList()
        {
            return GUIUtilsAdapter.ShouldEnableChangingGamesList();
        }

        public bool IsFriendlyNameExists(string strNewFriendlyName)
        {
            for (int i = 0; i < m_GameConfigData.Count; i++)
            {
                // Matches case-insensitively through ToLower on both sides, so "Quake" matches
                // "QUAKE". Entries with a null friendly name are skipped, and strNewFriendlyName
                // must not be null.
                if ((((GUIUtilsAdapter.LucidApplicationConfiguration)m_GameConfigData[i]).strFriendlyName != null) && (((GUIUtilsAdapter.LucidApplicationConfiguration)m_GameConfigData[i]).strFriendlyName.ToLower().Equals(strNewFriendlyName.ToLower())))
                    return true;
            }
            return false;
        }

        public bool IsFileNameExists(string strNewFileName)
        {
            for (int i = 0; i < m_GameConfigData.Count; i++)
            {
                // The game name is compared before the friendly-name null check, so every stored
                // strGameName must be non-null. A matching name only counts when its entry also
                // has a friendly name.
                if (((((GUIUtilsAdapter.LucidApplicationConfiguration)m_GameConfigData[i]).strGameName.ToLower().Equals(strNewFileName.ToLower())) && (((GUIUtilsAdapter.LucidApplicationConfiguration)m_GameConfigData[i]).strFriendlyName != null)))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool ValidateName(string strName)
        {
            // check the name is valid
            if (String.IsNullOrEmpty(strName))
            {
                return false;
            }
            else
            {
                // Example: "Half Life 2" passes, while "Game:2" or a name containing a tab fails;
                // spaces and other punctuation are allowed.
                foreach (char c in strName)
                {
                    if (char.IsControl(c))
                        return false;

                    if ('=' == c || '[' == c || ']' == c || ':' == c || '*' == c ||
                        '?' == c || '"' == c || '<' == c || '>' == c || '|' == c)
                        return false;
                }
            }

            return true;
        }

        // Compares two LucidApplicationConfiguration objects by their friendly name, ignoring case
        // returns:
        // negative int if _x_ is less than _y_ 
        // zero if _x_ is equal to _y_
        // positive int if _x_ is greater than _y_
        public class FriendlyNameCompareClass : IComparer
        {
            int IComparer.Compare(Object x, Object y)
            {
                // Null arguments sort before any record, and two nulls compare equal.
                if (x == null && y == null)
                    return 0;

                if (x == null)
                    return -1;

                if (y == null)
                    return 1;

                // The casts throw InvalidCastException if either argument is not a
                // LucidApplicationConfiguration.
                GUIUtilsAdapter.LucidApplicationConfiguration app1 = (GUIUtilsAdapter.LucidApplicationConfiguration)x;
                GUIUtilsAdapter.LucidApplicationConfiguration app2 = (GUIUtilsAdapter.LucidApplicationConfiguration)y;

                string friendlyName1 = app1.strFriendlyName;
                string friendlyName2 = app2.strFriendlyName;

                // Among records, one with a null friendly name also sorts first.
                if (friendlyName1 == null && friendlyName2 == null)
                    return 0;

                if (friendlyName1 == null)
                    return -1;

                if (friendlyName2 == null)
                    return 1;

                // Non Null values
                // Both names are lowered first, so "alpha" sorts before "Beta".
                return String.Compare(friendlyName1.ToLower(), friendlyName2.ToLower());
            }
        }
    }

}
