using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace Tests.RunLed
{
    public class RunLedTests
    {
        const string AppCenter = "SOFTWARE\\NORRANO\\AppCenter";

        static bool UpdateDue(string installPath, object updateCheck)
        {
            var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            using (var k = hklm.CreateSubKey(AppCenter + "\\")) // the code opens it with the trailing backslash
                k.SetValue("InstallPath", installPath);
            using (var k = hklm.CreateSubKey(AppCenter + "\\ApInfo\\RGBFusion"))
                k.SetValue("Update_Check", updateCheck);
            var check = Assembly.Load("RunLed").GetType("RunLed.Program")
                .GetMethod("Check_Need_CheckUpdate", BindingFlags.NonPublic | BindingFlags.Static);
            return (bool)check.Invoke(null, null);
        }

        // RunLed starts the live update only when AppCenter is not installed and RGBFusion asks for a check.
        [Fact]
        public void LiveUpdateIsDueOnlyWithoutAppCenterAndWithUpdateCheck1()
        {
            Assert.True(UpdateDue("", 1));
            Assert.False(UpdateDue("C:\\AppCenter", 1));
            Assert.False(UpdateDue("", 0));
            Assert.False(UpdateDue("", "1"));
        }
    }
}
