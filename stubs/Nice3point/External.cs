// Stand-in for the Nice3point.Revit.Toolkit package, which is not served here: the base classes that ICMS3 derives from.
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Nice3point.Revit.Toolkit.External
{
    public abstract class ExternalApplication : IExternalApplication
    {
        public UIControlledApplication Application { get; private set; }

        public abstract void OnStartup();

        Result IExternalApplication.OnStartup(UIControlledApplication application)
        {
            Application = application;
            OnStartup();
            return Result.Succeeded;
        }
    }

    public abstract class ExternalCommand : IExternalCommand
    {
        // The active document
        public Document Document { get; private set; }

        public abstract void Execute();

        Result IExternalCommand.Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document = commandData.Application.ActiveUIDocument.Document;
            Execute();
            return Result.Succeeded;
        }
    }
}
