// Stand-in for the Revit API: documents, collectors, transactions with failure handling, and the application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A project or family document: its elements by id, its display unit and, for a family, its manager.</summary>
    public class Document
    {
        internal readonly Autodesk.Revit.ApplicationServices.Application m_App;
        internal readonly bool m_bFamily;
        internal string m_sUnitName = "ft";
        internal double m_dUnitsPerFoot = 1;
        internal string m_sPathName = "";
        internal string m_sCategory = "";
        internal List<Element> m_Elements = new List<Element>();
        internal int m_iNextId = 1;
        internal readonly FamilyManager m_FamilyManager;
        internal Transaction m_OpenTransaction;
        internal readonly List<FailureMessageAccessor> m_Failures = new List<FailureMessageAccessor>();

        internal Document(Autodesk.Revit.ApplicationServices.Application app, bool bFamily)
        {
            m_App = app;
            m_bFamily = bFamily;
            if (bFamily)
                m_FamilyManager = new FamilyManager(this);
        }

        public Autodesk.Revit.Creation.Document Create { get { return new Autodesk.Revit.Creation.Document(this); } }
        public Autodesk.Revit.Creation.FamilyItemFactory FamilyCreate { get { return new Autodesk.Revit.Creation.FamilyItemFactory(this); } }
        public Autodesk.Revit.ApplicationServices.Application Application { get { return m_App; } }
        /// <summary>Null in a project document.</summary>
        public FamilyManager FamilyManager { get { return m_FamilyManager; } }
        public bool IsFamilyDocument { get { return m_bFamily; } }
        public string PathName { get { return m_sPathName; } }
        public string Title { get { return m_sPathName.Length == 0 ? (m_bFamily ? "族1" : "项目1") : Path.GetFileNameWithoutExtension(m_sPathName); } }
        public Settings Settings { get { return new Settings(); } }

        public Units GetUnits()
        {
            switch (m_sUnitName)
            {
                case "mm": return new Units(DisplayUnitType.DUT_MILLIMETERS);
                case "cm": return new Units(DisplayUnitType.DUT_CENTIMETERS);
                case "m": return new Units(DisplayUnitType.DUT_METERS);
                default: return new Units(DisplayUnitType.DUT_DECIMAL_FEET);
            }
        }

        internal void SetUnits(string sUnit)
        {
            switch (sUnit)
            {
                case "mm": m_dUnitsPerFoot = 304.8; break;
                case "cm": m_dUnitsPerFoot = 30.48; break;
                case "m": m_dUnitsPerFoot = 0.3048; break;
                case "ft": m_dUnitsPerFoot = 1; break;
                default: throw new InvalidDataException("Unknown length unit: " + sUnit);
            }
            m_sUnitName = sUnit;
        }

        public Element GetElement(ElementId id)
        {
            return id == null ? null : m_Elements.Find(e => e.m_Id == id);
        }

        internal void CheckModifiable()
        {
            if (m_OpenTransaction == null)
                throw new InvalidOperationException("Modifying is forbidden because the document has no open transaction.");
        }

        /// <summary>Adds a new element (inside a transaction) with the next free id.</summary>
        internal void AddElement(Element element)
        {
            CheckModifiable();
            element.m_Id = new ElementId(m_iNextId++);
            AddLoaded(element);
        }

        /// <summary>Adds an element that already has its id (read from a file).</summary>
        internal void AddLoaded(Element element)
        {
            element.m_Document = this;
            m_iNextId = Math.Max(m_iNextId, element.m_Id.IntegerValue + 1);
            m_Elements.Add(element);
        }

        /// <summary>Deletes the element and, as Revit does, every element that depends on it (its views, its
        /// instances, what it hosts, what stands on it).</summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            CheckModifiable();
            Element element = GetElement(elementId);
            if (element == null)
                throw new ArgumentException("The element " + elementId + " does not exist in the document.");
            List<ElementId> deleted = new List<ElementId>();
            List<Element> pending = new List<Element> { element };
            while (pending.Count > 0)
            {
                Element current = pending[0];
                pending.RemoveAt(0);
                if (!m_Elements.Remove(current))
                    continue;
                deleted.Add(current.m_Id);
                pending.AddRange(m_Elements.Where(e => e.m_Links.ContainsValue(current.m_Id)));
            }
            return deleted;
        }

        public bool LoadFamily(string filename)
        {
            Family family;
            return LoadFamily(filename, out family);
        }

        /// <summary>
        /// Reads a family file into a Family (named after the file) with one FamilySymbol per family type. False
        /// when the file is missing, or when a family of that name is already loaded (family is then that one).
        /// </summary>
        public bool LoadFamily(string filename, out Family family)
        {
            family = null;
            string sPath = RevitFile.LocalPath(filename);
            if (!File.Exists(sPath))
                return false;
            CheckModifiable();
            string sFamilyName = Path.GetFileNameWithoutExtension(sPath);
            family = m_Elements.OfType<Family>().FirstOrDefault(f => f.Name == sFamilyName);
            if (family != null)
                return false;
            Document famDoc = RevitFile.Read(m_App, sPath);
            if (!famDoc.m_bFamily)
                throw new ArgumentException("The file is not a family file: " + filename);
            family = new Family();
            family.m_sName = sFamilyName;
            family.m_Words["category"] = famDoc.m_sCategory;
            family.m_FamilyParams = new List<FamilyParameter>(famDoc.m_FamilyManager.m_Params);
            AddElement(family);
            foreach (FamilyType type in famDoc.m_FamilyManager.m_Types)
            {
                FamilySymbol symbol = new FamilySymbol();
                symbol.m_sName = type.Name.Length > 0 ? type.Name : sFamilyName;
                symbol.m_Links["family"] = family.Id;
                foreach (FamilyParameter param in family.m_FamilyParams)
                {
                    Parameter value = type.Value(param.m_sName).Clone(symbol);
                    if (param.IsInstance)
                        symbol.m_InstanceDefaults.Add(value);
                    else
                        symbol.m_Params.Add(value);
                }
                AddElement(symbol);
            }
            return true;
        }

        /// <summary>Nothing is computed lazily here, so there is nothing to regenerate.</summary>
        public void Regenerate() { }

        /// <summary>Writes the plain-text listing. Like Revit, refuses an existing file and an open transaction.</summary>
        public void SaveAs(string filepath)
        {
            if (m_OpenTransaction != null)
                throw new InvalidOperationException("The document has an open transaction and cannot be saved.");
            string sPath = RevitFile.LocalPath(filepath);
            if (File.Exists(sPath))
                throw new InvalidOperationException("The file already exists: " + filepath);
            RevitFile.Write(this, sPath);
            m_sPathName = filepath;
        }

        /// <summary>Closes without saving.</summary>
        public bool Close()
        {
            if (m_App.m_ActiveDocument == this)
                throw new InvalidOperationException("The active document cannot be closed by the API.");
            return true;
        }

        /// <summary>Closes; saving on close is not modelled, the add-in closes with false (without saving).</summary>
        public bool Close(bool saveModified)
        {
            return Close();
        }

        internal void PostFailure(FailureSeverity eSeverity, string sText, ElementId id)
        {
            m_Failures.Add(new FailureMessageAccessor(eSeverity, sText, id));
        }
    }

    public abstract class ElementFilter
    {
        internal abstract bool Passes(Element element);
    }

    public class ElementClassFilter : ElementFilter
    {
        private readonly Type m_Type;
        public ElementClassFilter(Type type) { m_Type = type; }
        /// <summary>The class or any subclass of it.</summary>
        internal override bool Passes(Element element) { return m_Type.IsInstanceOfType(element); }
    }

    public class ElementCategoryFilter : ElementFilter
    {
        private readonly BuiltInCategory m_eCategory;
        public ElementCategoryFilter(BuiltInCategory category) { m_eCategory = category; }
        internal override bool Passes(Element element) { return element.BuiltInCat == m_eCategory; }
    }

    /// <summary>Elements of a document, in id order, passing every filter applied so far (filters accumulate).</summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document m_Doc;
        private readonly List<ElementFilter> m_Filters = new List<ElementFilter>();

        public FilteredElementCollector(Document document) { m_Doc = document; }

        public FilteredElementCollector OfClass(Type type) { return WherePasses(new ElementClassFilter(type)); }
        public FilteredElementCollector OfCategory(BuiltInCategory category) { return WherePasses(new ElementCategoryFilter(category)); }

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            m_Filters.Add(filter);
            return this;
        }

        public IList<Element> ToElements()
        {
            if (m_Filters.Count == 0)
                throw new InvalidOperationException("The collector does not have a filter applied. Extraction or iteration of elements is not permitted without a filter.");
            return m_Doc.m_Elements.Where(e => m_Filters.All(f => f.Passes(e))).OrderBy(e => e.m_Id.IntegerValue).ToList();
        }

        public FilteredElementIterator GetElementIterator() { return new FilteredElementIterator(ToElements()); }
        public IEnumerator<Element> GetEnumerator() { return ToElements().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class FilteredElementIterator
    {
        private readonly IList<Element> m_Elements;
        private int m_iIndex = -1;
        internal FilteredElementIterator(IList<Element> elements) { m_Elements = elements; }
        public bool MoveNext() { return ++m_iIndex < m_Elements.Count; }
        public Element Current { get { return m_Elements[m_iIndex]; } }
    }

    public class ElementSet : IEnumerable
    {
        private readonly List<Element> m_Elements = new List<Element>();
        public ElementSet() { }
        public int Size { get { return m_Elements.Count; } }
        public bool IsEmpty { get { return m_Elements.Count == 0; } }
        public bool Insert(Element element) { m_Elements.Add(element); return true; }
        public IEnumerator GetEnumerator() { return m_Elements.GetEnumerator(); }
    }

    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed, Pending, Error, Proceed }

    public enum FailureSeverity { None, Warning, Error, DocumentCorruption }

    public enum FailureProcessingResult { Continue, ProceedWithRollBack, ProceedWithCommit, WaitForUserInput }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public class FailureMessageAccessor
    {
        private readonly FailureSeverity m_eSeverity;
        private readonly string m_sText;
        private readonly ElementId m_Id;

        internal FailureMessageAccessor(FailureSeverity eSeverity, string sText, ElementId id) { m_eSeverity = eSeverity; m_sText = sText; m_Id = id; }

        public FailureSeverity GetSeverity() { return m_eSeverity; }
        public string GetDescriptionText() { return m_sText; }
        public ICollection<ElementId> GetFailingElementIds() { return new List<ElementId> { m_Id }; }
        public bool HasResolutions() { return m_eSeverity == FailureSeverity.Error; }
    }

    /// <summary>The failures of the transaction being committed, handed to the failures preprocessor.</summary>
    public class FailuresAccessor
    {
        private readonly Document m_Doc;
        private readonly string m_sTransactionName;

        internal FailuresAccessor(Document doc, string sTransactionName) { m_Doc = doc; m_sTransactionName = sTransactionName; }

        public Document GetDocument() { return m_Doc; }
        public string GetTransactionName() { return m_sTransactionName; }
        public IList<FailureMessageAccessor> GetFailureMessages() { return new List<FailureMessageAccessor>(m_Doc.m_Failures); }

        public FailureSeverity GetSeverity()
        {
            return m_Doc.m_Failures.Count == 0 ? FailureSeverity.None : m_Doc.m_Failures.Max(f => f.GetSeverity());
        }

        public void DeleteWarning(FailureMessageAccessor failure)
        {
            if (failure.GetSeverity() != FailureSeverity.Warning)
                throw new ArgumentException("The failure is not a warning.");
            m_Doc.m_Failures.Remove(failure);
        }

        public void DeleteAllWarnings() { m_Doc.m_Failures.RemoveAll(f => f.GetSeverity() == FailureSeverity.Warning); }

        /// <summary>Applies the default resolution: the failure is dealt with and goes away.</summary>
        public void ResolveFailure(FailureMessageAccessor failure) { m_Doc.m_Failures.Remove(failure); }
    }

    public class FailureHandlingOptions
    {
        internal IFailuresPreprocessor m_Preprocessor;
        internal bool m_bClearAfterRollback;

        internal FailureHandlingOptions Clone() { return (FailureHandlingOptions)MemberwiseClone(); }

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor) { m_Preprocessor = preprocessor; return this; }
        public FailureHandlingOptions SetClearAfterRollback(bool clearAfterRollback) { m_bClearAfterRollback = clearAfterRollback; return this; }
        public IFailuresPreprocessor GetFailuresPreprocessor() { return m_Preprocessor; }
        public bool GetClearAfterRollback() { return m_bClearAfterRollback; }
    }

    /// <summary>
    /// One change set of a document. RollBack restores the document's elements, family parameters and family types
    /// as they were at Start; values changed on elements that already existed are not restored.
    /// </summary>
    public class Transaction : IDisposable
    {
        private readonly Document m_Doc;
        private readonly string m_sName;
        private TransactionStatus m_eStatus = TransactionStatus.Uninitialized;
        private FailureHandlingOptions m_Options = new FailureHandlingOptions();
        private List<Element> m_SavedElements;
        private int m_iSavedNextId;
        private List<FamilyParameter> m_SavedParams;
        private List<FamilyType> m_SavedTypes;
        private FamilyType m_SavedCurrent;

        public Transaction(Document document, string name) { m_Doc = document; m_sName = name; }

        public string GetName() { return m_sName; }
        public TransactionStatus GetStatus() { return m_eStatus; }

        public TransactionStatus Start()
        {
            if (m_Doc.m_OpenTransaction != null)
                throw new InvalidOperationException("Starting a new transaction is not permitted: another transaction of the document is still open.");
            m_SavedElements = new List<Element>(m_Doc.m_Elements);
            m_iSavedNextId = m_Doc.m_iNextId;
            if (m_Doc.m_FamilyManager != null)
            {
                m_SavedParams = new List<FamilyParameter>(m_Doc.m_FamilyManager.m_Params);
                m_SavedTypes = new List<FamilyType>(m_Doc.m_FamilyManager.m_Types);
                m_SavedCurrent = m_Doc.m_FamilyManager.m_Current;
            }
            m_Doc.m_Failures.Clear();
            m_Doc.m_OpenTransaction = this;
            m_eStatus = TransactionStatus.Started;
            return m_eStatus;
        }

        /// <summary>
        /// Hands the failures (if any) to the preprocessor; it may delete warnings, resolve failures or ask for a
        /// rollback. Warnings left are printed; an error left rolls the transaction back, as in Revit.
        /// </summary>
        public TransactionStatus Commit()
        {
            if (m_eStatus != TransactionStatus.Started)
                throw new InvalidOperationException("The transaction has not been started.");
            if (m_Doc.m_Failures.Count > 0 && m_Options.m_Preprocessor != null)
            {
                FailureProcessingResult eResult = m_Options.m_Preprocessor.PreprocessFailures(new FailuresAccessor(m_Doc, m_sName));
                if (eResult == FailureProcessingResult.ProceedWithRollBack)
                    return RollBack();
            }
            bool bError = false;
            foreach (FailureMessageAccessor failure in m_Doc.m_Failures)
            {
                Console.WriteLine("Revit {0}: {1}", failure.GetSeverity(), failure.GetDescriptionText());
                bError |= failure.GetSeverity() >= FailureSeverity.Error;
            }
            if (bError)
                return RollBack();
            m_Doc.m_Failures.Clear();
            m_Doc.m_OpenTransaction = null;
            m_eStatus = TransactionStatus.Committed;
            return m_eStatus;
        }

        public TransactionStatus RollBack()
        {
            if (m_eStatus != TransactionStatus.Started)
                throw new InvalidOperationException("The transaction has not been started.");
            m_Doc.m_Elements = m_SavedElements;
            foreach (Element element in m_SavedElements)
                element.m_Document = m_Doc;
            m_Doc.m_iNextId = m_iSavedNextId;
            if (m_Doc.m_FamilyManager != null)
            {
                m_Doc.m_FamilyManager.m_Params.Clear();
                m_Doc.m_FamilyManager.m_Params.AddRange(m_SavedParams);
                m_Doc.m_FamilyManager.m_Types.Clear();
                m_Doc.m_FamilyManager.m_Types.AddRange(m_SavedTypes);
                m_Doc.m_FamilyManager.m_Current = m_SavedCurrent;
            }
            m_Doc.m_Failures.Clear();
            m_Doc.m_OpenTransaction = null;
            m_eStatus = TransactionStatus.RolledBack;
            return m_eStatus;
        }

        public FailureHandlingOptions GetFailureHandlingOptions() { return m_Options.Clone(); }
        public void SetFailureHandlingOptions(FailureHandlingOptions options) { m_Options = options.Clone(); }

        /// <summary>A transaction still open when disposed is rolled back.</summary>
        public void Dispose()
        {
            if (m_eStatus == TransactionStatus.Started)
                RollBack();
        }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;

    /// <summary>Creation calls shared by project and family documents.</summary>
    public class ItemFactoryBase
    {
        internal readonly Autodesk.Revit.DB.Document m_Doc;

        internal ItemFactoryBase(Autodesk.Revit.DB.Document doc) { m_Doc = doc; }

        /// <summary>The plane holds the bubble-free line and the cut vector.</summary>
        public ReferencePlane NewReferencePlane(XYZ bubbleEnd, XYZ freeEnd, XYZ cutVec, View pView)
        {
            if ((freeEnd - bubbleEnd).CrossProduct(cutVec).GetLength() < 1.0e-9)
                throw new ArgumentException("The bubble end, free end and cut vector do not define a plane.");
            ReferencePlane plane = new ReferencePlane();
            plane.m_Points["bubble"] = bubbleEnd;
            plane.m_Points["free"] = freeEnd;
            plane.m_Points["cut"] = cutVec;
            if (pView != null)
                plane.m_Links["view"] = pView.Id;
            m_Doc.AddElement(plane);
            return plane;
        }

        public Dimension NewDimension(View view, Line line, ReferenceArray references)
        {
            if (references.Size < 2)
                throw new ArgumentException("A dimension needs at least two references.");
            Dimension dim = NewDimensionElement(view, references.Cast<Reference>());
            dim.m_Loops.Add(new List<Curve> { line });
            m_Doc.AddElement(dim);
            return dim;
        }

        /// <summary>Locks two parallel planar references together (an alignment is a locked dimension).</summary>
        public Dimension NewAlignment(View view, Reference reference1, Reference reference2)
        {
            if (reference1 == null || reference2 == null)
                throw new ArgumentNullException(reference1 == null ? "reference1" : "reference2");
            if (reference1.m_PlaneNormal != null && reference2.m_PlaneNormal != null
                && reference1.m_PlaneNormal.CrossProduct(reference2.m_PlaneNormal).GetLength() > 1.0e-6)
                throw new ArgumentException("The two references are not geometrically aligned so the Alignment cannot be created.");
            Dimension dim = NewDimensionElement(view, new[] { reference1, reference2 });
            dim.m_Words["alignment"] = "true";
            m_Doc.AddElement(dim);
            return dim;
        }

        private static Dimension NewDimensionElement(View view, IEnumerable<Reference> references)
        {
            Dimension dim = new Dimension();
            if (view != null)
                dim.m_Links["view"] = view.Id;
            dim.m_Words["refs"] = string.Join(" ", references.Select(r => r.ToString()));
            return dim;
        }
    }

    /// <summary>Creation calls of a project document (doc.Create).</summary>
    public class Document : ItemFactoryBase
    {
        internal Document(Autodesk.Revit.DB.Document doc) : base(doc) { }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            return NewInstance(location, null, symbol, null, level, structuralType);
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType)
        {
            if (host == null)
                throw new ArgumentNullException("host");
            return NewInstance(location, null, symbol, host, level, structuralType);
        }

        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            return NewInstance(null, curve, symbol, null, level, structuralType);
        }

        /// <summary>
        /// The instance gets the family's instance parameters (values from its type) and the built-in parameters of
        /// its kind: beams the reference level and end elevations, columns base/top level and offsets, hosted ones
        /// the sill height. Elevations are taken from the point/curve relative to the level.
        /// </summary>
        private FamilyInstance NewInstance(XYZ location, Curve curve, FamilySymbol symbol, Element host, Level level, StructuralType eType)
        {
            if (symbol == null || level == null)
                throw new ArgumentNullException(symbol == null ? "symbol" : "level");
            if (!symbol.IsActive)
                throw new ArgumentException("The symbol is not active.");
            FamilyInstance inst = new FamilyInstance();
            inst.m_sName = symbol.Name;
            inst.m_Links["type"] = symbol.Id;
            inst.m_Links["level"] = level.Id;
            if (host != null)
                inst.m_Links["host"] = host.Id;
            inst.m_Words["structural"] = eType.ToString();
            if (location != null)
                inst.m_Points["point"] = location;
            else
                inst.m_Loops.Add(new List<Curve> { curve });
            inst.m_Points["xdir"] = XYZ.BasisX;
            inst.m_Points["ydir"] = XYZ.BasisY;
            foreach (Parameter value in symbol.m_InstanceDefaults)
                inst.m_Params.Add(value.Clone(inst));
            double dBase = (location ?? curve.GetEndPoint(0)).Z - level.Elevation;
            if (eType == StructuralType.Beam)
            {
                inst.AddParam(BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM).m_iValue = level.Id.IntegerValue;
                inst.AddParam(BuiltInParameter.STRUCTURAL_BEAM_END0_ELEVATION).m_dValue = dBase;
                inst.AddParam(BuiltInParameter.STRUCTURAL_BEAM_END1_ELEVATION).m_dValue = (location ?? curve.GetEndPoint(1)).Z - level.Elevation;
                inst.AddParam(BuiltInParameter.COMPONENT_ROOM_ROTATION_PARAM);
            }
            else if (eType == StructuralType.Column)
            {
                inst.AddParam(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM).m_iValue = level.Id.IntegerValue;
                inst.AddParam(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM).m_dValue = dBase;
                inst.AddParam(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM).m_iValue = level.Id.IntegerValue;
                inst.AddParam(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM).m_dValue = dBase;
            }
            if (host != null)
                inst.AddParam(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM).m_dValue = dBase;
            m_Doc.AddElement(inst);
            if (m_Doc.m_Elements.Exists(e => e != inst && e is FamilyInstance && SamePlace(e, inst)))
                m_Doc.PostFailure(FailureSeverity.Warning, "There are identical instances in the same place. This will result in double counting in schedules.", inst.Id);
            return inst;
        }

        private static bool SamePlace(Element a, Element b)
        {
            if (a.Link("type") != b.Link("type") || a.m_Points.Count != b.m_Points.Count || a.m_Loops.Count != b.m_Loops.Count)
                return false;
            foreach (KeyValuePair<string, XYZ> point in a.m_Points)
            {
                XYZ other;
                if (!b.m_Points.TryGetValue(point.Key, out other) || !point.Value.IsAlmostEqualTo(other, Element.VertexTolerance))
                    return false;
            }
            for (int i = 0; i < a.m_Loops.Count; i++)
            {
                if (!a.m_Loops[i][0].GetEndPoint(0).IsAlmostEqualTo(b.m_Loops[i][0].GetEndPoint(0), Element.VertexTolerance)
                    || !a.m_Loops[i][0].GetEndPoint(1).IsAlmostEqualTo(b.m_Loops[i][0].GetEndPoint(1), Element.VertexTolerance))
                    return false;
            }
            return true;
        }

        /// <summary>A floor of the document's first floor type on the level; the caller sets type and offsets.</summary>
        public Floor NewSlab(CurveArray profile, Level level, Line slopedArrow, double slope, bool isStructural)
        {
            Element.CheckClosedLoop(profile.ToList());
            Element floorType = m_Doc.m_Elements.Find(e => e is FloorType);
            if (floorType == null)
                throw new InvalidOperationException("The document has no floor type.");
            Floor floor = new Floor();
            floor.m_Links["type"] = floorType.Id;
            floor.m_Links["level"] = level.Id;
            floor.get_Parameter(BuiltInParameter.FLOOR_BASE_LEVEL_PARAM).m_iValue = level.Id.IntegerValue;
            floor.m_Loops.Add(profile.ToList());
            floor.m_Words["structural"] = isStructural ? "true" : "false";
            if (slopedArrow != null)
            {
                floor.m_Points["arrowstart"] = slopedArrow.GetEndPoint(0);
                floor.m_Points["arrowend"] = slopedArrow.GetEndPoint(1);
                floor.m_Words["slope"] = Parameter.Num(slope * 180 / Math.PI);
            }
            m_Doc.AddElement(floor);
            return floor;
        }

        /// <summary>An opening cut through a floor by a closed profile.</summary>
        public Opening NewOpening(Element hostElement, CurveArray profile, bool bPerpendicularFace)
        {
            if (!(hostElement is Floor))
                throw new ArgumentException("The host element must be a floor, ceiling or roof.");
            Element.CheckClosedLoop(profile.ToList());
            Opening opening = new Opening();
            opening.m_Links["host"] = hostElement.Id;
            opening.m_Loops.Add(profile.ToList());
            opening.m_Words["perpendicular"] = bPerpendicularFace ? "true" : "false";
            m_Doc.AddElement(opening);
            return opening;
        }
    }

    /// <summary>Creation calls of a family document (doc.FamilyCreate).</summary>
    public class FamilyItemFactory : ItemFactoryBase
    {
        internal FamilyItemFactory(Autodesk.Revit.DB.Document doc) : base(doc) { }

        /// <summary>Closed profile loops on the sketch plane, extruded from 0 to end along its normal.</summary>
        public Extrusion NewExtrusion(bool isSolid, CurveArrArray profile, SketchPlane sketchPlane, double end)
        {
            Plane plane = sketchPlane.GetPlane();
            Extrusion extrusion = new Extrusion();
            foreach (CurveArray loop in profile)
            {
                List<Curve> curves = loop.ToList();
                Element.CheckClosedLoop(curves);
                foreach (Curve curve in curves)
                {
                    if (curve.Tessellate().Exists(p => Math.Abs((p - plane.Origin).DotProduct(plane.Normal)) > Element.VertexTolerance))
                        throw new ArgumentException("The profile does not lie on the sketch plane.");
                }
                extrusion.m_Loops.Add(curves);
            }
            extrusion.m_Links["sketchplane"] = sketchPlane.Id;
            extrusion.m_Words["solid"] = isSolid ? "true" : "false";
            extrusion.get_Parameter(BuiltInParameter.EXTRUSION_END_PARAM).m_dValue = end;
            m_Doc.AddElement(extrusion);
            return extrusion;
        }

        /// <summary>The profile swept along the path (loop 0 of the sweep is the path, the others the profile).</summary>
        public Sweep NewSweep(bool isSolid, CurveArray path, SketchPlane pathPlane, SweepProfile profile, int profileLocationCurveIndex, ProfilePlaneLocation profilePlaneLocation)
        {
            CurveLoopsProfile loops = profile as CurveLoopsProfile;
            if (path.Size == 0 || loops == null || loops.Profile.Size == 0)
                throw new ArgumentException("The sweep needs a path and a profile.");
            Sweep sweep = new Sweep();
            sweep.m_Loops.Add(path.ToList());
            foreach (CurveArray loop in loops.Profile)
            {
                Element.CheckClosedLoop(loop.ToList());
                sweep.m_Loops.Add(loop.ToList());
            }
            sweep.m_Links["sketchplane"] = pathPlane.Id;
            sweep.m_Words["solid"] = isSolid ? "true" : "false";
            sweep.m_Words["profileat"] = profileLocationCurveIndex + " " + profilePlaneLocation;
            m_Doc.AddElement(sweep);
            return sweep;
        }
    }

    public class Application
    {
        internal Application() { }
        public CurveArray NewCurveArray() { return new CurveArray(); }
        public CurveArrArray NewCurveArrArray() { return new CurveArrArray(); }
        public CurveLoopsProfile NewCurveLoopsProfile(CurveArrArray profile) { return new CurveLoopsProfile(profile); }
        public Plane NewPlane(XYZ normal, XYZ origin) { return new Plane(normal, origin); }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    using Autodesk.Revit.DB;

    /// <summary>The host application: makes and opens documents from files in the plain format.</summary>
    public class Application
    {
        internal Document m_ActiveDocument;

        public Application() { }

        public Autodesk.Revit.Creation.Application Create { get { return new Autodesk.Revit.Creation.Application(); } }

        /// <summary>A new, unsaved project from a project template (.rte).</summary>
        public Document NewProjectDocument(string templateFileName)
        {
            return FromTemplate(templateFileName, false);
        }

        /// <summary>A new, unsaved family from a family template (.rft).</summary>
        public Document NewFamilyDocument(string templateFileName)
        {
            return FromTemplate(templateFileName, true);
        }

        private Document FromTemplate(string sTemplate, bool bFamily)
        {
            Document doc = OpenDocumentFile(sTemplate);
            if (doc.m_bFamily != bFamily)
                throw new ArgumentException("The template is not a " + (bFamily ? "family" : "project") + " template: " + sTemplate);
            doc.m_sPathName = "";
            return doc;
        }

        public Document OpenDocumentFile(string fileName)
        {
            string sPath = RevitFile.LocalPath(fileName);
            if (!File.Exists(sPath))
                throw new FileNotFoundException("The file does not exist: " + fileName, fileName);
            Document doc = RevitFile.Read(this, sPath);
            doc.m_sPathName = fileName;
            return doc;
        }
    }
}
