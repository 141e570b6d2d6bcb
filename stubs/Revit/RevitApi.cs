// Stand-in for Revit's API (RevitAPI.dll and RevitAPIUI.dll), which is not served here:
// only the types and members that ICMS3 and stubs/Nice3point call, plus the ribbon as plain lists for the host to read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute(TransactionMode mode) : Attribute
    {
        public TransactionMode Mode { get; } = mode;
    }
}

namespace Autodesk.Revit.DB
{
    public class CategorySet;

    public class ElementSet;

    public enum BuiltInCategory
    {
        OST_Rooms = -2000160
    }

    public class Element(BuiltInCategory category)
    {
        internal BuiltInCategory BuiltInCategory { get; } = category;
    }

    public class Document
    {
        // Stand-in only: the model's elements
        public List<Element> Elements { get; } = [];
    }

    public class FilteredElementCollector(Document document) : IEnumerable<Element>
    {
        private IEnumerable<Element> _elements = document.Elements;

        public FilteredElementCollector OfCategory(BuiltInCategory category)
        {
            _elements = _elements.Where(element => element.BuiltInCategory == category);
            return this;
        }

        public IEnumerator<Element> GetEnumerator() => _elements.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>
    /// Area is settable here so tests can fill a document with rooms; in Revit Room.Area is
    /// read-only and computed from the placed room.
    /// </summary>
    public class Room() : Element(BuiltInCategory.OST_Rooms)
    {
        // Square feet, Revit's internal unit
        public double Area { get; set; }
    }
}

namespace Autodesk.Revit.UI
{
    using DB;

    public enum Result
    {
        Succeeded
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    public class UIDocument
    {
        public Document Document { get; } = new();
    }

    public class UIApplication
    {
        /// <summary>
        /// ActiveUIDocument is never null here and its document starts with no elements; Revit
        /// gives the open document, or null when none is open.
        /// </summary>
        public UIDocument ActiveUIDocument { get; } = new();
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; } = new();
    }

    public class UIControlledApplication
    {
        // Stand-in only: each ribbon tab with its panels
        public Dictionary<string, List<RibbonPanel>> Tabs { get; } = [];

        public void CreateRibbonTab(string tabName) => Tabs.Add(tabName, []);

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            var panel = new RibbonPanel(panelName);
            Tabs[tabName].Add(panel);
            return panel;
        }
    }

    public class RibbonPanel(string name)
    {
        public string Name { get; } = name;

        // Stand-in only: the panel's buttons
        public List<PushButton> Items { get; } = [];

        /// <summary>
        /// Returns the PushButton itself; Revit's AddItem takes any RibbonItemData and returns a
        /// RibbonItem that callers must cast.
        /// </summary>
        public PushButton AddItem(PushButtonData itemData)
        {
            var button = new PushButton(itemData);
            Items.Add(button);
            return button;
        }
    }

    public class PushButtonData(string name, string text, string assemblyName, string className)
    {
        public string Name { get; } = name;
        public string Text { get; } = text;
        public string AssemblyName { get; } = assemblyName;
        public string ClassName { get; } = className;
    }

    public class PushButton(PushButtonData data)
    {
        public string ItemText => data.Text;
        public string AssemblyName => data.AssemblyName;
        public string ClassName => data.ClassName;

        // Stand-in: the pack URIs as given, since WPF imaging does not run under Mono
        public string Image { get; set; }
        public string LargeImage { get; set; }

        public string AvailabilityClassName { get; set; }
    }
}
