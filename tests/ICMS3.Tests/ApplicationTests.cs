/*
 * Starts the add-in's Application on an empty ribbon host and expects the ICMSCosts panel of the
 * Benchmark tab to hold the licence-key button, then the benchmark button, each bound to its
 * command, with an availability check on the benchmark button alone. It then checks that every
 * button image is compiled into the ICMS3 resources.
 */
using System.Collections;
using System.Linq;
using System.Resources;
using Autodesk.Revit.UI;
using Xunit;

namespace ICMS3.Tests;

public class ApplicationTests
{
    [Fact]
    public void StartupPutsBothButtonsOnTheRibbonWithOnlyBenchmarkLicensed()
    {
        var ui = new UIControlledApplication();
        ((IExternalApplication)new Application()).OnStartup(ui);

        var buttons = ui.Tabs["Benchmark"].Single(panel => panel.Name == "ICMSCosts").Items;
        Assert.Equal(["License Key", "Benchmark"], buttons.Select(button => button.ItemText));
        Assert.Equal(
            ["ICMS3.Commands.CostEstimatorCommand", "ICMS3.Commands.BenchmarkCommand"],
            buttons.Select(button => button.ClassName));
        Assert.Equal([null, "ICMS3.LicenseCheckAvailability"], buttons.Select(button => button.AvailabilityClassName));

        var assembly = typeof(Application).Assembly;
        using var resources = new ResourceReader(assembly.GetManifestResourceStream("ICMS3.g.resources"));
        var images = resources.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToList();
        // A pack URI such as /ICMS3;component/Resources/x.png becomes the key resources/x.png
        // before the lookup.
        Assert.All(buttons.SelectMany(button => new[] { button.Image, button.LargeImage }),
            image => Assert.Contains(image.Replace("/ICMS3;component/", "").ToLowerInvariant(), images));
    }
}
