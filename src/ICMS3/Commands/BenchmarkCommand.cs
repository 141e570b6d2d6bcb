/*
 * Sums the area of every element in the rooms category of the active document, converts the total
 * from square feet to square metres and shows the benchmark window modally with that figure,
 * "Building" and three empty lists.
 */
namespace ICMS3.Commands;

using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Nice3point.Revit.Toolkit.External;
using Windows;

/// <summary>
///     Opens the benchmark window, its parameter guessed from the model's rooms
/// </summary>
[UsedImplicitly]
[Transaction(TransactionMode.Manual)]
public class BenchmarkCommand : ExternalCommand
{
    private const double SquareMetresPerSquareFoot = 0.09290304;

    public override void Execute()
    {
        var squareFeet = new FilteredElementCollector(Document)
            .OfCategory(BuiltInCategory.OST_Rooms)
            .Cast<Room>()
            .Sum(room => room.Area);
        // 1000 square feet gives "92.90" and a model with no rooms gives "0.00"; invariant culture
        // keeps a dot as the decimal mark in any locale.
        var paramGuess = (squareFeet * SquareMetresPerSquareFoot).ToString("0.00", CultureInfo.InvariantCulture);

        new BenchmarkInputWindow(paramGuess, "Building", new List<string>(), new List<string>(), new List<string>())
            .ShowDialog();
    }
}
