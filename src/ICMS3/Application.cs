/*
 * At Revit startup, builds one ICMSCosts ribbon panel with two buttons: a "License Key" button
 * that runs CostEstimatorCommand, and a Benchmark button that runs BenchmarkCommand and is enabled
 * only while LicenseCheckAvailability reports a valid license.
 */
namespace ICMS3;

using Autodesk.Revit.UI;
using Commands;
using Nice3point.Revit.Extensions;
using Nice3point.Revit.Toolkit.External;

/// <summary>
///     Application entry point
/// </summary>
[UsedImplicitly]
public class Application : ExternalApplication
{
    public override void OnStartup()
    {
        CreateRibbon();
    }

    private void CreateRibbon()
    {
        var panel = Application.CreatePanel("ICMSCosts", "Benchmark");


        panel.AddPushButton<CostEstimatorCommand>("License Key")
            .SetImage("/ICMS3;component/Resources/Icons/RibbonIcon16.png")
            .SetLargeImage("/ICMS3;component/Resources/Icons/RibbonIcon32.png");

        // Revit asks LicenseCheckAvailability whether Benchmark should be greyed out; the License
        // Key button has no controller, so the license check does not gate it.
        panel.AddPushButton<BenchmarkCommand>("Benchmark")
             .SetImage("/ICMS3;component/Resources/Icons/Benchmark16.png")
             .SetLargeImage("/ICMS3;component/Resources/Icons/Benchmark32.png")
             .SetAvailabilityController<LicenseCheckAvailability>();
    }



}
