/*
 * Saves a fixed key through LicenseManager and expects it to load back unchanged, and expects the
 * benchmark availability check to return false for it. The class joins the IcmsApi collection so
 * the API server is running during these tests.
 */
using System;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace ICMS3.Tests;

// Keeps the user's licence file as it was found
[Collection("IcmsApi")]
public sealed class LicenseTests : IDisposable
{
    private static readonly string FilePath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ICMSCosts", "license.txt");

    /// <summary>
    /// xUnit makes a new instance per test, so the user's file is read before each test and, in
    /// Dispose, written back or deleted if there was none.
    /// </summary>
    private readonly string _userKey = File.Exists(FilePath) ? File.ReadAllText(FilePath) : null;

    public void Dispose()
    {
        if (_userKey == null) File.Delete(FilePath);
        else File.WriteAllText(FilePath, _userKey);
    }

    [Fact]
    public void SavedKeyLoadsBack()
    {
        LicenseManager.SaveLicense("ICMS-TEST-KEY");

        Assert.Equal("ICMS-TEST-KEY", LicenseManager.LoadLicense());
    }

    [Fact]
    public void StoredKeyRefusedByTheLicenceServerLeavesBenchmarkUnavailable()
    {
        LicenseManager.SaveLicense("ICMS-TEST-KEY");

        Assert.False(new LicenseCheckAvailability().IsCommandAvailable(new UIApplication(), new CategorySet()));
    }
}
