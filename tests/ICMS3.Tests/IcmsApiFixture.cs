/*
 * The constructor points ICMS_API_URL at the server's address, walks up from the test output
 * folder to the first folder that contains stubs, builds the IcmsApi project, launches it with
 * dotnet and polls the countries endpoint until it answers. xUnit creates one instance for all
 * classes in the IcmsApi collection, and Dispose kills the server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ICMS3.Helpers;
using Xunit;

namespace ICMS3.Tests;

// Builds and starts the API stand-in of stubs/IcmsApi, and points HttpClientHelper at it
public sealed class IcmsApiFixture : IDisposable
{
    private const string Url = "http://localhost:5099/";
    private readonly Process _server;

    public IcmsApiFixture()
    {
        // Must run before HttpClientHelper creates its client, which reads the variable only once.
        Environment.SetEnvironmentVariable("ICMS_API_URL", Url);
        var root = AppDomain.CurrentDomain.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "stubs"))) root = Path.GetDirectoryName(root);
        var project = Path.Combine(root, "stubs", "IcmsApi");
        Dotnet($"build \"{project}\" -v q --nologo").WaitForExit();
        _server = Dotnet($"\"{Path.Combine(project, "bin", "Debug", "net10.0", "IcmsApi.dll")}\" --urls {Url}");
        // Up to 100 failures, 200 ms apart (about 20 seconds), are swallowed; the 101st propagates
        // and fails every test in the collection.
        for (var attempt = 0;; attempt++)
        {
            try
            {
                HttpClientHelper.GetCountriesAsync().GetAwaiter().GetResult();
                return;
            }
            catch (Exception) when (attempt < 100)
            {
                Thread.Sleep(200);
            }
        }
    }

    public void Dispose() => _server.Kill();

    private static Process Dotnet(string arguments) =>
        Process.Start(new ProcessStartInfo("dotnet", arguments) { UseShellExecute = false });
}

[CollectionDefinition("IcmsApi")]
public class IcmsApiCollection : ICollectionFixture<IcmsApiFixture>;
