/*
 * Stores a license key as plain text in license.txt inside an ICMSCosts folder under the user's
 * roaming application-data directory; saving overwrites the file, and loading returns null when no
 * file exists.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Windows;
using ICMS3.Helpers;


public static class LicenseManager
{
    private static string FilePath =>
        Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            "ICMSCosts", "license.txt");

    public static void SaveLicense(string key)
    {
        // Creates the ICMSCosts folder first because WriteAllText fails when the directory does
        // not exist yet.
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        File.WriteAllText(FilePath, key);
    }

    public static string LoadLicense()
    {
        if (!File.Exists(FilePath)) return null;
        return File.ReadAllText(FilePath);
    }
}
