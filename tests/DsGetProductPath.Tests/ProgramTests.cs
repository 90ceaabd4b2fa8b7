/*
 * Runs the DsGetProductPath entry point against a temporary installations file and checks what it
 * writes to standard output and standard error. The file reaches ConfigurationInfo through
 * INSTALLATIONS_FILE, and both console streams are replaced before the call.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace DsGetProductPath.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// In these rows, BusAPI expects 2023-B, not the inactive 2024-A. "--product X -p RTI"
        /// expects the root that lists only X.
        /// </summary>
        [Theory]
        [InlineData("-p BusAPI", "/opt/dspace/2023-B\n", "")]
        [InlineData("--product RTI", "/opt/dspace/2025-A\n", "")]
        [InlineData("--product X -p RTI", "/opt/dspace/2019-B\n", "")]
        [InlineData("-p busapi", "\n", "")]
        [InlineData("-x foo -p", "", "Parameter format not correct\n")]
        [InlineData("", "", "Parameter format not correct\n")]
        public void PrintsNewestActiveRootPath(string args, string expectedOut, string expectedError)
        {
            var file = Path.GetTempFileName();
            File.WriteAllLines(file, new[]
            {
                "/opt/dspace/2023-B|true|BusAPI",
                "/opt/dspace/2022-B|true|BusAPI,RTI",
                "/opt/dspace/2023-A|true|BusAPI,RTI",
                "/opt/dspace/2024-A|false|BusAPI",
                "/opt/dspace/2025-A|true|RTI",
                "/opt/dspace/2019-A|true|X",
                "/opt/dspace/2019-B|true|X"
            });
            // This must be set before the entry point runs, because ConfigurationInfo reads it in
            // its constructor.
            Environment.SetEnvironmentVariable("INSTALLATIONS_FILE", file);
            // The "\n" newline keeps the expected strings the same on every platform.
            var stdout = new StringWriter() { NewLine = "\n" };
            var stderr = new StringWriter() { NewLine = "\n" };
            Console.SetOut(stdout);
            Console.SetError(stderr);

            var main = Assembly.Load("DsGetProductPath").EntryPoint;
            // Removing empty entries turns "" into an empty argument array.
            main.Invoke(null, new object[] { args.Split(' ', StringSplitOptions.RemoveEmptyEntries) });

            // The file is deleted before the asserts, so a failed assert does not leave it behind.
            File.Delete(file);
            Assert.Equal(expectedOut, stdout.ToString());
            Assert.Equal(expectedError, stderr.ToString());
        }
    }
}
