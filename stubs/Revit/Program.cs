// Stand-in for Revit, the host program: loads an add-in from the .addin manifest named by its argument, as Revit does
// at its start, then prints the ribbon that the add-in put up, checks its images and asks each availability class.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

var manifest = Path.GetFullPath(args[0]);
var addIn = XDocument.Load(manifest).Root.Element("AddIn");
var assembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(manifest), addIn.Element("Assembly").Value));
var application = (IExternalApplication)assembly.CreateInstance(addIn.Element("FullClassName").Value);
var ui = new UIControlledApplication();
Console.WriteLine($"{addIn.Element("Name").Value}: {application.OnStartup(ui)}");

// WPF keeps Resource items in <assembly>.g.resources under their lowercased paths
using var resources = new ResourceReader(assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources"));
var images = resources.Cast<DictionaryEntry>().Select(entry => (string)entry.Key).ToList();
var missing = 0;
foreach (var tab in ui.Tabs)
foreach (var panel in tab.Value)
foreach (var button in panel.Items)
{
    Console.WriteLine($"Tab '{tab.Key}', panel '{panel.Name}', button '{button.ItemText}': {button.ClassName}");
    foreach (var image in new[] { button.Image, button.LargeImage })
    {
        var found = image != null && images.Contains(image.Substring(image.IndexOf("component/") + 10).ToLowerInvariant());
        Console.WriteLine($"    image {image}: {(found ? "found" : "MISSING")}");
        if (!found) missing++;
    }

    if (button.AvailabilityClassName == null) continue;
    var availability = (IExternalCommandAvailability)Assembly.LoadFrom(button.AssemblyName).CreateInstance(button.AvailabilityClassName);
    var available = availability.IsCommandAvailable(new UIApplication(), new CategorySet());
    Console.WriteLine($"    availability {button.AvailabilityClassName}: {(available ? "available" : "unavailable")}");
}

if (missing > 0) Console.Error.WriteLine($"{missing} image(s) missing from {assembly.GetName().Name}.g.resources");
return missing;
