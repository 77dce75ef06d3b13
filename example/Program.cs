// This program plays the host's (Revit's) part and no more: it creates the stand-in application, opens a project
// from the add-in's template as the active document, finds the command named in the add-in manifest
// (FenleVio.addin beside FenleVio.dll), loads it by reflection, calls Execute as Revit does and prints the Result.
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Example
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            string sDir = AppDomain.CurrentDomain.BaseDirectory;
            var app = new Autodesk.Revit.ApplicationServices.Application();
            var uiapp = new UIApplication(app);
            uiapp.OpenAndActivateDocument(Path.Combine(sDir, "Template", "DefaultCHSCHS.rte"));

            // Revit reads the manifest and resolves a relative Assembly path against the manifest's folder.
            string sAddinPath = Path.Combine(sDir, "FenleVio.addin");
            var xmlDoc = new XmlDocument();
            xmlDoc.Load(sAddinPath);
            XmlNode addIn = xmlDoc.SelectSingleNode("/RevitAddIns/AddIn[@Type='Command']");
            string sAssembly = Path.Combine(Path.GetDirectoryName(sAddinPath), addIn["Assembly"].InnerText);
            string sClassName = addIn["FullClassName"].InnerText;

            var command = (IExternalCommand)Assembly.LoadFrom(sAssembly).CreateInstance(sClassName);
            string sMessage = "";
            Result result = command.Execute(new ExternalCommandData(uiapp), ref sMessage, new ElementSet());
            Console.WriteLine("Result: " + result + (sMessage.Length > 0 ? " (" + sMessage + ")" : ""));
        }
    }
}
