/*
 * Checks LucidConfiguration against the file-backed driver state. xUnit makes a new class instance
 * per test, so each test gets a fresh empty temp state file that Dispose then deletes. Every
 * LucidConfiguration in a test shares that static path. Tests either write Key=Value lines into
 * the file or set m_GameConfigData by hand to skip loading.
 */
using System;
using System.Collections;
using System.IO;
using Xunit;
using static HydraControlPanel.GUIUtilsAdapter;

namespace HydraControlPanel
{
    public class LucidConfigurationTests : IDisposable
    {
        private LucidConfiguration m_Configuration = new LucidConfiguration();

        public LucidConfigurationTests()
        {
            // GetTempFileName creates a zero-byte file, so no key is present and every flag reads
            // its default, with GPU counting as valid.
            GUIUtilsAdapter.m_strStateFile = Path.GetTempFileName();
        }

        public void Dispose()
        {
            File.Delete(GUIUtilsAdapter.m_strStateFile);
        }

        private static LucidApplicationConfiguration App(string strFriendlyName, string strGameName)
        {
            return new LucidApplicationConfiguration { strFriendlyName = strFriendlyName, strGameName = strGameName };
        }

        /// <summary>
        /// Each entry becomes its friendly name plus ";", with "-" for a null name, so Alpha and a
        /// nameless entry give "Alpha;-;". A null element would fail to unbox, which is why the
        /// last test passes GetRange from index 1.
        /// </summary>
        private static string Names(ArrayList Games)
        {
            string strNames = "";
            foreach (LucidApplicationConfiguration Game in Games)
                strNames += (Game.strFriendlyName ?? "-") + ";";
            return strNames;
        }

        [Fact]
        public void LoadReturnsTheDriversListAndEmptiesItWithoutAValidGPU()
        {
            // WriteAllLines ends each line with a newline, so the appended "GPU=0" lands on its
            // own line. The expected "Zed;Ay;" keeps file order and is not sorted.
            File.WriteAllLines(GUIUtilsAdapter.m_strStateFile, new string[] { "Game=z.exe|Zed|1", "Game=a.exe|Ay|0" });
            Assert.True(m_Configuration.Load());
            Assert.Equal("Zed;Ay;", Names(m_Configuration.m_GameConfigData));

            File.AppendAllText(GUIUtilsAdapter.m_strStateFile, "GPU=0\n");
            // GPU=0 makes the GPU flag read false, and Load is expected to fail and leave the list
            // empty.
            Assert.False(m_Configuration.Load());
            Assert.Empty(m_Configuration.m_GameConfigData);
        }

        [Fact]
        public void SaveThenCleanGivesTheDefaultsAgain()
        {
            // The file is empty, so Load is expected to supply the default games, which
            // strDefaults records.
            Assert.True(m_Configuration.Load());
            string strDefaults = Names(m_Configuration.m_GameConfigData);

            m_Configuration.AddGame(App("Mine", "mine.exe"));
            Assert.True(m_Configuration.Save(true));
            // A second instance sees only what Save wrote: the three defaults plus Mine make 4.
            // After cleaning, the next Load is expected to give back the three defaults.
            LucidConfiguration Reloaded = new LucidConfiguration();
            Reloaded.Load();
            Assert.Equal(4, Reloaded.m_GameConfigData.Count);
            Assert.True(Reloaded.IsFriendlyNameExists("Mine"));

            m_Configuration.CleanLucidLoaderConfiguration();
            m_Configuration.Load();
            Assert.Equal(strDefaults, Names(m_Configuration.m_GameConfigData));
            Assert.Equal(3, m_Configuration.m_GameConfigData.Count);
        }

        [Fact]
        public void AddAndRemoveKeepTheListSortedByFriendlyName()
        {
            m_Configuration.m_GameConfigData = new ArrayList();
            m_Configuration.AddGame(App("beta", "b.exe"));
            m_Configuration.AddGame(App("Gamma", "g.exe"));
            m_Configuration.AddGame(App("Alpha", "a.exe"));
            // Ordinal order would put "Gamma" before "beta", so this expects a case-insensitive
            // sort.
            Assert.Equal("Alpha;beta;Gamma;", Names(m_Configuration.m_GameConfigData));

            // The removed value is a fresh struct equal field by field to the stored one. Removing
            // the absent "Delta" is expected to change nothing.
            m_Configuration.RemoveGame(App("beta", "b.exe"));
            m_Configuration.RemoveGame(App("Delta", "d.exe"));
            Assert.Equal("Alpha;Gamma;", Names(m_Configuration.m_GameConfigData));
        }

        [Fact]
        public void EnableAndInGameIconReadBack()
        {
            m_Configuration.Enable();
            m_Configuration.EnableInGameIcon();
            Assert.True(m_Configuration.IsEnabled() && m_Configuration.IsInGameIconEnabled());
            m_Configuration.Disable();
            m_Configuration.DisableInGameIcon();
            Assert.False(m_Configuration.IsEnabled() || m_Configuration.IsInGameIconEnabled());
        }

        [Fact]
        public void NameExistsIgnoresCaseAndEntriesWithoutFriendlyName()
        {
            m_Configuration.m_GameConfigData = new ArrayList { App("Half Time", "half.exe"), App(null, "nameless.exe") };
            Assert.True(m_Configuration.IsFriendlyNameExists("HALF time"));
            Assert.True(m_Configuration.IsFileNameExists("HALF.EXE"));
            // The entry without a friendly name is expected to be skipped even by the file-name
            // search.
            Assert.False(m_Configuration.IsFileNameExists("nameless.exe"));
        }

        [Fact]
        public void ValidateNameRefusesEmptyControlAndReservedCharacters()
        {
            Assert.False(LucidConfiguration.ValidateName(null));
            Assert.False(LucidConfiguration.ValidateName(""));
            Assert.False(LucidConfiguration.ValidateName("Game\tTwo"));
            Assert.False(LucidConfiguration.ValidateName("Game: Two"));
            Assert.True(LucidConfiguration.ValidateName("Game - Two"));
        }

        [Fact]
        public void CompareSortsNullItemsAndNullFriendlyNamesFirst()
        {
            ArrayList Games = new ArrayList { App("b", "b.exe"), App(null, "n.exe"), null, App("A", "a.exe") };
            // The expected order is the null element, then the null friendly name (shown as "-"),
            // then A and b compared without regard to case.
            Games.Sort(new LucidConfiguration.FriendlyNameCompareClass());
            Assert.Null(Games[0]);
            Assert.Equal("-;A;b;", Names(Games.GetRange(1, 3)));
        }
    }
}
