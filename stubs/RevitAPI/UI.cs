// Stand-in for the Revit API: the UI side of the host (application, active document, external commands, task dialogs).
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public enum TaskDialogResult { None = 0, Ok = 1, Cancel = 2, Yes = 6, No = 7, Close = 8 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    /// <summary>What the host hands an external command.</summary>
    public class ExternalCommandData
    {
        private readonly UIApplication m_UiApp;
        public ExternalCommandData(UIApplication application) { m_UiApp = application; }
        public UIApplication Application { get { return m_UiApp; } }
    }

    public class UIApplication
    {
        private readonly Autodesk.Revit.ApplicationServices.Application m_App;
        private UIDocument m_ActiveUIDocument;

        public UIApplication(Autodesk.Revit.ApplicationServices.Application application) { m_App = application; }

        public Autodesk.Revit.ApplicationServices.Application Application { get { return m_App; } }
        public UIDocument ActiveUIDocument { get { return m_ActiveUIDocument; } }

        /// <summary>Opens a project or family file (plain format) and makes it the active document.</summary>
        public UIDocument OpenAndActivateDocument(string fileName)
        {
            Document doc = m_App.OpenDocumentFile(fileName);
            m_ActiveUIDocument = new UIDocument(doc);
            m_App.m_ActiveDocument = doc;
            return m_ActiveUIDocument;
        }
    }

    public class UIDocument
    {
        private readonly Document m_Doc;
        public UIDocument(Document document) { m_Doc = document; }
        public Document Document { get { return m_Doc; } }
    }

    /// <summary>There is no dialog here: the caption and text go to the console.</summary>
    public class TaskDialog
    {
        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            Console.WriteLine("[{0}] {1}", title, mainInstruction);
            return TaskDialogResult.Close;
        }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    // Imported by the add-in; nothing from it is used. One type keeps the namespace in the assembly.
    public enum ObjectType { Nothing, Element, Face, Edge, PointOnElement }
}

namespace Autodesk.Revit.Attributes
{
    public enum RegenerationOption { Manual }

    public enum TransactionMode { Automatic, Manual, ReadOnly }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        private readonly RegenerationOption m_eOption;
        public RegenerationAttribute(RegenerationOption option) { m_eOption = option; }
        public RegenerationOption Option { get { return m_eOption; } }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        private readonly TransactionMode m_eMode;
        public TransactionAttribute(TransactionMode mode) { m_eMode = mode; }
        public TransactionMode Mode { get { return m_eMode; } }
    }
}
