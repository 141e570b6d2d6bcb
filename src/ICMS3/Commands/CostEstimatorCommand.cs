namespace ICMS3.Commands;

using Autodesk.Revit.Attributes;
using Nice3point.Revit.Toolkit.External;
using Windows;

/// <summary>
///     Asks for the user's licence key and stores it
/// </summary>
[UsedImplicitly]
[Transaction(TransactionMode.Manual)]
public class CostEstimatorCommand : ExternalCommand
{
    public override void Execute()
    {
        // ShowDialog blocks the command until the window is closed.
        new LicenseKeyWindow().ShowDialog();
    }
}
