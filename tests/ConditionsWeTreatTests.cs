/*
 * Starts the conditions screen on a freshly booted device. It checks that the ListView shows every
 * item of the conditions_we_treat string array from the app's arrays.xml, in order, between a
 * header row and a footer row, and that back returns to the login screen. Each test instance has
 * its own temporary data folder, which Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Host;
using Xunit;

namespace Mobile.Tests
{
    /// <summary>
    /// The conditions screen, started on the device host as the device program starts it.
    /// </summary>
    public class ConditionsWeTreatTests : IDisposable
    {
        private readonly string dataDir = Path.Combine(Path.GetTempPath(), "mobile-tests-" + Guid.NewGuid().ToString("N"));
        private readonly Device device;

        public ConditionsWeTreatTests()
        {
            // Each test constructs its own device, so the screen is started over whatever the boot
            // shows: the login screen, which back returns to at the end.
            device = Device.ForApp(typeof(Mobile.Android.Resource).Assembly, dataDir);
            device.Boot();
        }

        public void Dispose()
        {
            device.Dispose();
            if (Directory.Exists(dataDir))
                Directory.Delete(dataDir, true);
        }

        private static string[] Conditions()
        {
            // Reads the copy of the resources in the test output folder, so the expected rows
            // follow the app's own list. Single throws if the array is missing or defined twice.
            string arrays = Path.Combine(AppContext.BaseDirectory, "Resources", "values", "arrays.xml");
            return XDocument.Load(arrays).Root.Elements("string-array")
                .Single(a => (string)a.Attribute("name") == "conditions_we_treat")
                .Elements("item").Select(i => i.Value).ToArray();
        }

        [Fact]
        public void ListsEveryConditionBetweenHeaderAndFooterThenBackLeaves()
        {
            string[] screen = AppDevice.Lines(device.Execute("start ConditionsWeTreatActivity"));

            Assert.Equal("ConditionsWeTreatActivity: \"Conditions We Treat\"", screen[0]);
            Assert.Equal("  toolbar: Toolbar \"Conditions We Treat\" [up]", screen[1]);
            int list = Array.IndexOf(screen, "  listView_conditionsWeTreat: ListView");
            Assert.True(list > 1, string.Join("\n", screen));
            string[] conditions = Conditions();
            Assert.NotEmpty(conditions);
            // The line right after the ListView is the unnumbered header. Condition i sits on line
            // list+2+i, and the footer follows the last condition.
            Assert.StartsWith("    TextView \"", screen[list + 1]);
            for (int i = 0; i < conditions.Length; i++)
                Assert.Equal("    row " + i + ": TextView \"" + conditions[i] + "\"", screen[list + 2 + i]);
            Assert.StartsWith("    TextView \"", screen[list + 2 + conditions.Length]);

            Assert.StartsWith("LoginActivity:", AppDevice.Lines(device.Execute("back"))[0]);
        }
    }
}
