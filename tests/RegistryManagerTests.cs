/*
 * Tests RegistryManager against the real HKEY_CURRENT_USER Software\Phoenix tree. The constructor
 * and Dispose delete the tree, so each test starts and ends without it. The first test checks the
 * values a first run writes, and that a changed Path makes ProcessRegistry fail until ResetPath
 * writes the current folder back. The second test checks the default and shared Options entries.
 */
using System;
using Microsoft.Win32;
using PhoenixDLL.Class;
using PhoenixDLL.RegistryConfiguration;
using Utils.Misc;
using Xunit;

namespace PhoenixTests
{
    public class RegistryManagerTests : IDisposable
    {
        private const string Key = @"Software\Phoenix\PhoenixDBFiller";

        public RegistryManagerTests()
        {
            // xUnit creates one instance per test, so this clears anything left by an earlier run.
            // The false argument means a missing tree does not throw.
            Dispose();
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Phoenix", false);
        }

        [Fact]
        public void FirstRunCreatesTheKeyAndLaterRunsSeeAMovedFolder()
        {
            string folder = ApplicationPath.CommandPath;
            Assert.True(new RegistryManager(PhoenixSuite.PhoenixDBFiller).ProcessRegistry());

            RegistryKey key = Registry.CurrentUser.OpenSubKey(Key);
            Assert.Equal(folder, key.GetValue("Path"));
            Assert.Equal(folder + "\\Options.srz", key.GetValue("Options"));
            Assert.Equal(folder + "\\GestionPatient.mdb", Options.Instance.Path);
            Assert.False(Options.Instance.IsFirstInstance);

            Assert.True(new RegistryManager(PhoenixSuite.PhoenixDBFiller).ProcessRegistry());
            // Writing a different Path makes it look as though the program folder moved.
            Registry.CurrentUser.OpenSubKey(Key, true).SetValue("Path", "/ancien/dossier");
            RegistryManager moved = new RegistryManager(PhoenixSuite.PhoenixDBFiller);
            Assert.False(moved.ProcessRegistry());

            moved.ResetPath();
            Assert.Equal(folder, Registry.CurrentUser.OpenSubKey(Key).GetValue("Path"));
            Assert.True(new RegistryManager(PhoenixSuite.PhoenixDBFiller).ProcessRegistry());
        }

        [Fact]
        public void GetOptionsPathCreatesThenReadsTheSharedEntry()
        {
            Assert.Equal(ApplicationPath.CommandPath + "\\Options.srz", RegistryManager.GetOptionsPath());
            // The shared Options value sits on the Software\Phoenix key itself; once it is
            // deleted, the command folder default is expected again.
            Registry.CurrentUser.OpenSubKey(@"Software\Phoenix\", true).SetValue("Options", "/partage/Options.srz");
            Assert.Equal("/partage/Options.srz", RegistryManager.GetOptionsPath());

            Registry.CurrentUser.OpenSubKey(@"Software\Phoenix\", true).DeleteValue("Options");
            Assert.Equal(ApplicationPath.CommandPath + "\\Options.srz", RegistryManager.GetOptionsPath());
        }
    }
}
