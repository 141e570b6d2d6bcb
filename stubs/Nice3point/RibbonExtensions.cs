// Stand-in for the Nice3point.Revit.Extensions package, which is not served here: the ribbon extensions that ICMS3 calls.
using Autodesk.Revit.UI;

namespace Nice3point.Revit.Extensions
{
    public static class RibbonExtensions
    {
        public static RibbonPanel CreatePanel(this UIControlledApplication application, string panelName, string tabName)
        {
            // Adds the tab on every call, so a second panel on one tab throws; the library's
            // CreatePanel reuses an existing tab.
            application.CreateRibbonTab(tabName);
            return application.CreateRibbonPanel(tabName, panelName);
        }

        public static PushButton AddPushButton<TCommand>(this RibbonPanel panel, string buttonText)
            where TCommand : IExternalCommand, new()
        {
            var command = typeof(TCommand);
            return panel.AddItem(new PushButtonData(command.FullName, buttonText, command.Assembly.Location, command.FullName));
        }

        public static PushButton SetImage(this PushButton button, string uri)
        {
            button.Image = uri;
            return button;
        }

        public static PushButton SetLargeImage(this PushButton button, string uri)
        {
            button.LargeImage = uri;
            return button;
        }

        public static PushButton SetAvailabilityController<T>(this PushButton button)
            where T : IExternalCommandAvailability, new()
        {
            button.AvailabilityClassName = typeof(T).FullName;
            return button;
        }
    }
}
