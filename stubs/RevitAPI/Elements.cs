// Stand-in for the Revit API: elements (datums, views, host objects and their types, families, sketch forms, links).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Imitates Revit elements by keeping each element's links, named points, words, curve loops
    /// and parameters in the shared lists on Element. Each Create method checks its inputs, fills
    /// those lists and hands the new element to the document. Floors, extrusions and sweeps are the
    /// only classes here that override BuildSolid to give solid geometry.
    /// </summary>
    public class ElementId : IComparable<ElementId>
    {
        private readonly int m_iValue;

        public ElementId(int id) { m_iValue = id; }

        public int IntegerValue { get { return m_iValue; } }
        public static ElementId InvalidElementId { get { return new ElementId(-1); } }

        public int CompareTo(ElementId other) { return m_iValue.CompareTo(other.m_iValue); }
        public override bool Equals(object obj) { return obj is ElementId && ((ElementId)obj).m_iValue == m_iValue; }
        public override int GetHashCode() { return m_iValue; }
        public static bool operator ==(ElementId a, ElementId b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(ElementId a, ElementId b) { return !(a == b); }
        public override string ToString() { return m_iValue.ToString(); }
    }

    /// <summary>
    /// Every element keeps its data in the same few lists, the way the plain file writes them: links to other
    /// elements (type, family, level, host, view, sketchplane), named points and directions, curve loops, plain
    /// words and parameters.
    /// </summary>
    public class Element
    {
        /// <summary>Named vectors that are directions (no unit); all other named vectors are points.</summary>
        internal static readonly string[] DirectionKeys = { "normal", "cut", "xdir", "ydir" };

        internal Document m_Document;
        internal ElementId m_Id = ElementId.InvalidElementId;
        internal string m_sName = "";
        internal Dictionary<string, ElementId> m_Links = new Dictionary<string, ElementId>();
        internal Dictionary<string, XYZ> m_Points = new Dictionary<string, XYZ>();
        internal Dictionary<string, string> m_Words = new Dictionary<string, string>();
        internal List<List<Curve>> m_Loops = new List<List<Curve>>();
        internal List<Parameter> m_Params = new List<Parameter>();

        internal Element() { }

        public ElementId Id { get { return m_Id; } }
        public Document Document { get { return m_Document; } }

        /// <summary>Levels, grids, views, reference planes and element types need a name not yet used by their kind.</summary>
        public virtual string Name
        {
            get { return m_sName; }
            set
            {
                if (m_Document != null)
                {
                    m_Document.CheckModifiable();
                    if (IsNameTaken(value))
                        throw new ArgumentException("Name \"" + value + "\" is already in use.");
                }
                m_sName = value;
            }
        }

        internal virtual bool UniqueName { get { return false; } }

        internal bool IsNameTaken(string sName)
        {
            return UniqueName && sName.Length > 0 && m_Document.m_Elements.Exists(e => e != this && e.UniqueName && e.NameGroup == NameGroup && e.m_sName == sName);
        }

        /// <summary>Elements whose names must differ from each other: same class, all views together.</summary>
        internal virtual Type NameGroup { get { return GetType(); } }

        public Category Category
        {
            get
            {
                BuiltInCategory eCategory = BuiltInCat;
                return eCategory == BuiltInCategory.INVALID ? null : new Category(eCategory);
            }
        }

        internal virtual BuiltInCategory BuiltInCat { get { return BuiltInCategory.INVALID; } }

        public ElementId GetTypeId() { return Link("type"); }

        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            return m_Params.Find(p => p.m_eBuiltIn == parameterId && parameterId != BuiltInParameter.INVALID);
        }

        public Parameter LookupParameter(string name)
        {
            return m_Params.Find(p => p.m_sName == name);
        }

        /// <summary>Solids of extrusions, sweeps and floors; faces carry References when ComputeReferences is set.</summary>
        public GeometryElement get_Geometry(Options options)
        {
            GeometryElement geom = new GeometryElement();
            Solid solid = BuildSolid(options.ComputeReferences ? m_Id : null);
            if (solid != null)
                geom.m_Objects.Add(solid);
            return geom;
        }

        /// <summary>
        /// Walls, family instances and every other class that does not override this build no solid
        /// here, so their geometry comes back empty in this stub. In Revit, walls and family
        /// instances have solid geometry.
        /// </summary>
        internal virtual Solid BuildSolid(ElementId refId) { return null; }

        internal ElementId Link(string sKey)
        {
            ElementId id;
            return m_Links.TryGetValue(sKey, out id) ? id : ElementId.InvalidElementId;
        }

        internal Element Linked(string sKey) { return m_Document == null ? null : m_Document.GetElement(Link(sKey)); }

        internal string Word(string sKey)
        {
            string sValue;
            return m_Words.TryGetValue(sKey, out sValue) ? sValue : "";
        }

        internal Parameter AddParam(BuiltInParameter eParam)
        {
            Parameter param = new Parameter(eParam);
            param.m_Owner = this;
            m_Params.Add(param);
            return param;
        }

        /// <summary>Same data, no document and no id yet.</summary>
        internal virtual Element Copy()
        {
            Element copy = (Element)MemberwiseClone();
            copy.m_Document = null;
            copy.m_Id = ElementId.InvalidElementId;
            copy.m_Links = new Dictionary<string, ElementId>(m_Links);
            copy.m_Points = new Dictionary<string, XYZ>(m_Points);
            copy.m_Words = new Dictionary<string, string>(m_Words);
            copy.m_Loops = m_Loops.Select(l => new List<Curve>(l)).ToList();
            copy.m_Params = m_Params.Select(p => p.Clone(copy)).ToList();
            return copy;
        }

        internal void TransformBy(Transform transform)
        {
            foreach (string sKey in m_Points.Keys.ToList())
                m_Points[sKey] = DirectionKeys.Contains(sKey) ? transform.OfVector(m_Points[sKey]) : transform.OfPoint(m_Points[sKey]);
            m_Loops = m_Loops.Select(l => l.Select(c => c.CreateTransformed(transform)).ToList()).ToList();
        }

        /// <summary>Revit's vertex tolerance, in feet.</summary>
        internal const double VertexTolerance = 0.0005233832795;

        /// <summary>Every curve end must meet an end of another curve, as Revit asks of sketch loops.</summary>
        internal static void CheckClosedLoop(IList<Curve> curves)
        {
            for (int i = 0; i < curves.Count; i++)
            {
                for (int iEnd = 0; iEnd < 2; iEnd++)
                {
                    XYZ pt = curves[i].GetEndPoint(iEnd);
                    bool bMet = false;
                    for (int j = 0; j < curves.Count && !bMet; j++)
                        bMet = j != i && (pt.IsAlmostEqualTo(curves[j].GetEndPoint(0), VertexTolerance) || pt.IsAlmostEqualTo(curves[j].GetEndPoint(1), VertexTolerance));
                    if (!bMet)
                        throw new ArgumentException("The input curves do not form a closed loop.");
                }
            }
        }
    }

    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Doors, OST_Windows, OST_Walls, OST_Floors, OST_Levels, OST_Grids, OST_Views, OST_CLines, OST_Dimensions,
        OST_StructuralColumns, OST_StructuralFraming, OST_Columns, OST_GenericModel, OST_RvtLinks, OST_SketchLines,
    }

    public class Category
    {
        private readonly BuiltInCategory m_eCategory;
        internal Category(BuiltInCategory eCategory) { m_eCategory = eCategory; }
        /// <summary>The category's name without the OST_ prefix, e.g. Doors.</summary>
        public string Name { get { return m_eCategory.ToString().Substring(4); } }
        /// <summary>
        /// In this stub both Name and Id come straight from the enum. Name gives text such as
        /// StructuralColumns, CLines or RvtLinks, unlike Revit, whose names are display names such
        /// as Structural Columns and Reference Planes. Id gives the small ordinal of the enum
        /// member, unlike Revit, where built-in category ids are large negative numbers.
        /// </summary>
        public ElementId Id { get { return new ElementId((int)m_eCategory); } }
        internal BuiltInCategory BuiltIn { get { return m_eCategory; } }

        internal static BuiltInCategory Parse(string sName)
        {
            BuiltInCategory eCategory;
            return Enum.TryParse(sName, out eCategory) ? eCategory : BuiltInCategory.INVALID;
        }
    }

    public class Categories
    {
        public Category this[BuiltInCategory categoryId] { get { return new Category(categoryId); } }
    }

    public class Settings
    {
        public Categories Categories { get { return new Categories(); } }
    }

    public class ElementType : Element
    {
        internal override bool UniqueName { get { return true; } }

        /// <summary>复制类型：同类中名称须唯一</summary>
        public ElementType Duplicate(string name)
        {
            m_Document.CheckModifiable();
            Element copy = Copy();
            copy.m_sName = "";
            copy.m_Document = m_Document;
            if (copy.IsNameTaken(name))
                throw new ArgumentException("Name \"" + name + "\" is already in use.");
            copy.m_sName = name;
            m_Document.AddElement(copy);
            return (ElementType)copy;
        }
    }

    public class Level : Element
    {
        internal Level() { AddParam(BuiltInParameter.DATUM_ELEVATION_PARAM); }

        /// <summary>新标高取下一个未用的名称（标高 N）</summary>
        public static Level Create(Document document, double elevation)
        {
            Level level = new Level();
            level.get_Parameter(BuiltInParameter.DATUM_ELEVATION_PARAM).m_dValue = elevation;
            level.m_Document = document;
            int iNumber = document.m_Elements.Count(e => e is Level) + 1;
            while (level.IsNameTaken("标高 " + iNumber)) iNumber++;
            level.m_sName = "标高 " + iNumber;
            document.AddElement(level);
            return level;
        }

        public double Elevation { get { return get_Parameter(BuiltInParameter.DATUM_ELEVATION_PARAM).m_dValue; } }
        public Reference GetPlaneReference() { return new Reference(m_Id, XYZ.BasisZ); }
        internal override bool UniqueName { get { return true; } }
        internal override BuiltInCategory BuiltInCat { get { return BuiltInCategory.OST_Levels; } }
    }

    public class GridType : ElementType
    {
        internal GridType()
        {
            AddParam(BuiltInParameter.GRID_BUBBLE_END_1);
            AddParam(BuiltInParameter.GRID_BUBBLE_END_2);
            AddParam(BuiltInParameter.DATUM_BUBBLE_LOCATION_IN_ELEV);
        }

        internal override BuiltInCategory BuiltInCat { get { return BuiltInCategory.OST_Grids; } }
    }

    public class Grid : Element
    {
        public static Grid Create(Document document, Line line) { return CreateGrid(document, line); }
        public static Grid Create(Document document, Arc arc) { return CreateGrid(document, arc); }

        /// <summary>轴网取文档中的第一个轴网类型，名称取下一个未用的数字</summary>
        private static Grid CreateGrid(Document document, Curve curve)
        {
            Grid grid = new Grid();
            Element gridType = document.m_Elements.Find(e => e is GridType);
            if (gridType != null)
                grid.m_Links["type"] = gridType.Id;
            grid.m_Loops.Add(new List<Curve> { curve });
            grid.m_Document = document;
            int iNumber = 1;
            while (grid.IsNameTaken(iNumber.ToString())) iNumber++;
            grid.m_sName = iNumber.ToString();
            document.AddElement(grid);
            return grid;
        }

        public Curve Curve { get { return m_Loops[0][0]; } }
        internal override bool UniqueName { get { return true; } }
        internal override BuiltInCategory BuiltInCat { get { return BuiltInCategory.OST_Grids; } }
    }

    public enum ViewFamily { Invalid = 101, FloorPlan, CeilingPlan, StructuralPlan, Elevation, Section, ThreeDimensional, Drafting }

    public class ViewFamilyType : ElementType
    {
        public ViewFamily ViewFamily
        {
            get
            {
                ViewFamily eFamily;
                return Enum.TryParse(Word("viewfamily"), out eFamily) ? eFamily : ViewFamily.Invalid;
            }
        }
    }

    public class View : Element
    {
        internal override bool UniqueName { get { return true; } }
        internal override Type NameGroup { get { return typeof(View); } }
        internal override BuiltInCategory BuiltInCat { get { return BuiltInCategory.OST_Views; } }
    }

    public class ViewPlan : View
    {
        /// <summary>The view takes the level's name (with (1), (2)... when taken).</summary>
        public static ViewPlan Create(Document document, ElementId viewFamilyTypeId, ElementId levelId)
        {
            ViewFamilyType viewType = document.GetElement(viewFamilyTypeId) as ViewFamilyType;
            if (viewType == null || (viewType.ViewFamily != ViewFamily.FloorPlan && viewType.ViewFamily != ViewFamily.CeilingPlan && viewType.ViewFamily != ViewFamily.StructuralPlan))
                throw new ArgumentException("viewFamilyTypeId is not a valid ViewFamilyType for a plan view.");
            Level level = document.GetElement(levelId) as Level;
            if (level == null)
                throw new ArgumentException("levelId is not a Level.");
            ViewPlan view = new ViewPlan();
            view.m_Links["type"] = viewFamilyTypeId;
            view.m_Links["level"] = levelId;
            view.m_Document = document;
            view.m_sName = level.Name;
            for (int i = 1; view.IsNameTaken(view.m_sName); i++)
                view.m_sName = level.Name + "(" + i + ")";
            document.AddElement(view);
            return view;
        }
    }

    public enum MaterialFunctionAssignment { None, Structure, Substrate, Insulation, Finish1, Finish2, Membrane, StructuralDeck }

    public class CompoundStructureLayer
    {
        internal CompoundStructureLayer(double dWidth, MaterialFunctionAssignment eFunction) { Width = dWidth; Function = eFunction; }
        public double Width { get; set; }
        public MaterialFunctionAssignment Function { get; set; }
        internal CompoundStructureLayer Clone() { return new CompoundStructureLayer(Width, Function); }
    }

    public class CompoundStructure
    {
        internal readonly List<CompoundStructureLayer> m_Layers;

        internal CompoundStructure(IEnumerable<CompoundStructureLayer> layers) { m_Layers = layers.Select(l => l.Clone()).ToList(); }

        public int LayerCount { get { return m_Layers.Count; } }
        public IList<CompoundStructureLayer> GetLayers() { return m_Layers.Select(l => l.Clone()).ToList(); }
        public double GetWidth() { return m_Layers.Sum(l => l.Width); }

        public void SetLayerWidth(int layerIdx, double width)
        {
            if (layerIdx < 0 || layerIdx >= m_Layers.Count)
                throw new ArgumentException("layerIdx is not a valid layer index.");
            if (width < 0)
                throw new ArgumentException("width must not be negative.");
            m_Layers[layerIdx].Width = width;
        }
    }

    /// <summary>Wall and floor types: a compound structure of layers.</summary>
    public class HostObjAttributes : ElementType
    {
        internal List<CompoundStructureLayer> m_Layers = new List<CompoundStructureLayer>();

        /// <summary>A copy; changes take effect through SetCompoundStructure. Null for a type without layers.</summary>
        public CompoundStructure GetCompoundStructure() { return m_Layers.Count == 0 ? null : new CompoundStructure(m_Layers); }

        public void SetCompoundStructure(CompoundStructure structure)
        {
            m_Document.CheckModifiable();
            m_Layers = structure.m_Layers.Select(l => l.Clone()).ToList();
        }

        internal override Element Copy()
        {
            HostObjAttributes copy = (HostObjAttributes)base.Copy();
            copy.m_Layers = m_Layers.Select(l => l.Clone()).ToList();
            return copy;
        }
    }

    public class WallType : HostObjAttributes
    {
        internal override BuiltInCategory BuiltInCat { get { return BuiltInCategory.OST_Walls; } }
    }

    public class FloorType : HostObjAttributes
    {
        internal override BuiltInCategory BuiltInCat { get { return BuiltInCategory.OST_Floors; } }
    }

    public class HostObject : Element { }

    public class Wall : HostObject
    {
        internal Wall()
        {
            AddParam(BuiltInParameter.WALL_BASE_OFFSET);
            AddParam(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
        }

        /// <summary>A wall on a location curve, of the given height above the level plus offset.</summary>
        public static Wall Create(Document document, Curve curve, ElementId wallTypeId, ElementId levelId, double height, double offset, bool flip, bool structural)
        {
            Wall wall = NewWall(document, new List<Curve> { curve }, wallTypeId, levelId, structural);
            wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).m_dValue = height;
            wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).m_dValue = offset;
            if (flip) wall.m_Words["flipped"] = "true";
            document.AddElement(wall);
            return wall;
        }

        /// <summary>A wall from a closed vertical profile (its elevation outline).</summary>
        public static Wall Create(Document document, IList<Curve> profile, ElementId wallTypeId, ElementId levelId, bool structural)
        {
            CheckClosedLoop(profile);
            Wall wall = NewWall(document, profile, wallTypeId, levelId, structural);
            double dLow = profile.Min(c => Math.Min(c.GetEndPoint(0).Z, c.GetEndPoint(1).Z));
            double dHigh = profile.Max(c => Math.Max(c.GetEndPoint(0).Z, c.GetEndPoint(1).Z));
            wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM).m_dValue = dHigh - dLow;
            wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).m_dValue = dLow - ((Level)document.GetElement(levelId)).Elevation;
            document.AddElement(wall);
            return wall;
        }

        private static Wall NewWall(Document document, IList<Curve> curves, ElementId wallTypeId, ElementId levelId, bool structural)
        {
            if (!(document.GetElement(wallTypeId) is WallType))
                throw new ArgumentException("wallTypeId is not a WallType.");
            if (!(document.GetElement(levelId) is Level))
                throw new ArgumentException("levelId is not a Level.");
            Wall wall = new Wall();
            wall.m_Links["type"] = wallTypeId;
            wall.m_Links["level"] = levelId;
            wall.m_Loops.Add(new List<Curve>(curves));
            wall.m_Words["structural"] = structural ? "true" : "false";
            return wall;
        }

        public WallType WallType { get { return Linked("type") as WallType; } }
        internal override BuiltInCategory BuiltInCat { get { return BuiltInCategory.OST_Walls; } }
    }

    public class Floor : HostObject
    {
        internal Floor()
        {
            AddParam(BuiltInParameter.FLOOR_PARAM_OFFSET_AVERAGE);
            AddParam(BuiltInParameter.FLOOR_BASE_LEVEL_PARAM);
            AddParam(BuiltInParameter.FLOOR_BASE_OFFSET_PARAM);
        }

        public FloorType FloorType
        {
            get { return Linked("type") as FloorType; }
            set { m_Document.CheckModifiable(); m_Links["type"] = value.Id; }
        }

        /// <summary>Top face at the base level plus base offset; thickness from the type's layers.</summary>
        internal override Solid BuildSolid(ElementId refId)
        {
            Level level = m_Document.GetElement(get_Parameter(BuiltInParameter.FLOOR_BASE_LEVEL_PARAM).AsElementId()) as Level ?? Linked("level") as Level;
            FloorType floorType = FloorType;
            if (m_Loops.Count == 0 || m_Loops[0].Count == 0 || level == null || floorType == null)
                return null;
            double dTop = level.Elevation + get_Parameter(BuiltInParameter.FLOOR_BASE_OFFSET_PARAM).m_dValue;
            Transform toTop = Transform.CreateTranslation(new XYZ(0, 0, dTop - m_Loops[0][0].GetEndPoint(0).Z));
            // Only the first loop is kept, so inner loops cut no holes in this stub, unlike Revit,
            // where inner boundary loops of a floor become openings.
            List<List<Curve>> loops = m_Loops.Take(1).Select(l => l.Select(c => c.CreateTransformed(toTop)).ToList()).ToList();
            return Solid.Prism(loops, XYZ.BasisZ, -floorType.m_Layers.Sum(l => l.Width), 0, refId);
        }

        internal override BuiltInCategory BuiltInCat { get { return BuiltInCategory.OST_Floors; } }
    }

    public class Opening : Element { }

    public class Family : Element
    {
        internal List<FamilyParameter> m_FamilyParams = new List<FamilyParameter>();

        public Category FamilyCategory
        {
            get
            {
                BuiltInCategory eCategory = BuiltInCat;
                return eCategory == BuiltInCategory.INVALID ? null : new Category(eCategory);
            }
        }

        public ISet<ElementId> GetFamilySymbolIds()
        {
            return new SortedSet<ElementId>(m_Document.m_Elements.Where(e => e is FamilySymbol && e.Link("family") == m_Id).Select(e => e.Id));
        }

        internal override BuiltInCategory BuiltInCat { get { return Category.Parse(Word("category")); } }
    }

    public class FamilySymbol : ElementType
    {
        /// <summary>Values of the family's instance parameters in this type, given to each new instance.</summary>
        internal List<Parameter> m_InstanceDefaults = new List<Parameter>();

        public Family Family { get { return Linked("family") as Family; } }

        /// <summary>A loaded type is inactive until activated or used (new instances need an active type).</summary>
        public bool IsActive { get { return Word("active") == "true"; } }

        public void Activate()
        {
            m_Document.CheckModifiable();
            m_Words["active"] = "true";
        }

        /// <summary>
        /// Two types of one family may share a name in this stub, because Duplicate never finds a
        /// FamilySymbol name taken. Revit rejects a duplicate type name within a family.
        /// </summary>
        internal override bool UniqueName { get { return false; } }
        internal override BuiltInCategory BuiltInCat { get { return Family == null ? BuiltInCategory.INVALID : Family.BuiltInCat; } }
    }

    public class FamilyInstance : Element
    {
        public FamilySymbol Symbol { get { return Linked("type") as FamilySymbol; } }
        public Element Host { get { return Linked("host"); } }

        public StructuralType StructuralType
        {
            get
            {
                StructuralType eType;
                return Enum.TryParse(Word("structural"), out eType) ? eType : StructuralType.NonStructural;
            }
        }

        internal override BuiltInCategory BuiltInCat { get { return Symbol == null ? BuiltInCategory.INVALID : Symbol.BuiltInCat; } }
    }

    public class ReferencePlane : Element
    {
        public XYZ BubbleEnd { get { return m_Points["bubble"]; } }
        public XYZ FreeEnd { get { return m_Points["free"]; } }
        public XYZ Direction { get { return (FreeEnd - BubbleEnd).Normalize(); } }
        /// <summary>Normal of the plane through the bubble-free line and the cut vector.</summary>
        public XYZ Normal { get { return (FreeEnd - BubbleEnd).CrossProduct(m_Points["cut"]).Normalize(); } }
        public Reference GetReference() { return new Reference(m_Id, Normal); }
        internal override bool UniqueName { get { return true; } }
        internal override BuiltInCategory BuiltInCat { get { return BuiltInCategory.OST_CLines; } }
    }

    public class SketchPlane : Element
    {
        public static SketchPlane Create(Document document, Plane plane)
        {
            SketchPlane sketch = new SketchPlane();
            sketch.m_Points["origin"] = plane.Origin;
            sketch.m_Points["normal"] = plane.Normal;
            document.AddElement(sketch);
            return sketch;
        }

        public Plane GetPlane() { return new Plane(m_Points["normal"], m_Points["origin"]); }
    }

    /// <summary>Solid or void form of a family.</summary>
    public class GenericForm : Element
    {
        public bool IsSolid { get { return Word("solid") != "false"; } }
    }

    public class Extrusion : GenericForm
    {
        internal Extrusion()
        {
            AddParam(BuiltInParameter.EXTRUSION_START_PARAM);
            AddParam(BuiltInParameter.EXTRUSION_END_PARAM);
        }

        /// <summary>The profile loops moved along the sketch plane's normal from start to end.</summary>
        internal override Solid BuildSolid(ElementId refId)
        {
            SketchPlane sketch = Linked("sketchplane") as SketchPlane;
            XYZ n = sketch != null ? sketch.GetPlane().Normal : XYZ.BasisZ;
            return Solid.Prism(m_Loops, n, get_Parameter(BuiltInParameter.EXTRUSION_START_PARAM).m_dValue,
                get_Parameter(BuiltInParameter.EXTRUSION_END_PARAM).m_dValue, refId);
        }
    }

    public enum ProfilePlaneLocation { Start, Middle, End }

    public class SweepProfile { }

    public class CurveLoopsProfile : SweepProfile
    {
        private readonly CurveArrArray m_Profile;
        internal CurveLoopsProfile(CurveArrArray profile) { m_Profile = profile; }
        public CurveArrArray Profile { get { return m_Profile; } }
    }

    public class Sweep : GenericForm
    {
        /// <summary>
        /// Loop 0 is the path, the others the profile. The profile's own plane is laid across each straight piece
        /// of the path (its plane X/Y axes onto the piece's cross-section axes) and moved along that piece.
        /// </summary>
        internal override Solid BuildSolid(ElementId refId)
        {
            Solid solid = new Solid();
            if (m_Loops.Count < 2)
                return solid;
            List<XYZ> profilePts = m_Loops.Skip(1).SelectMany(l => l.SelectMany(c => c.Tessellate())).ToList();
            XYZ sum = XYZ.Zero;
            for (int i = 0; i < profilePts.Count; i++)
                sum = sum + profilePts[i].CrossProduct(profilePts[(i + 1) % profilePts.Count]);
            XYZ n = sum.IsZeroLength() ? XYZ.BasisZ : sum.Normalize();
            Plane profilePlane = new Plane(n, n * n.DotProduct(profilePts[0]));
            // Each straight tessellated piece of each path curve becomes its own prism, and
            // nothing joins the pieces at the bends. The faces therefore form a chain of separate
            // prisms in this stub, unlike Revit, which sweeps one continuous solid along the path.
            foreach (Curve pathCurve in m_Loops[0])
            {
                List<XYZ> path = pathCurve.Tessellate();
                for (int i = 0; i < path.Count - 1; i++)
                {
                    XYZ t = (path[i + 1] - path[i]).Normalize();
                    Plane across = new Plane(t, path[i]);
                    Transform toPath = new Transform();
                    toPath.m_BasisX = across.XVec; toPath.m_BasisY = across.YVec; toPath.m_BasisZ = t;
                    Transform fromProfile = new Transform();
                    fromProfile.m_BasisX = new XYZ(profilePlane.XVec.X, profilePlane.YVec.X, n.X);
                    fromProfile.m_BasisY = new XYZ(profilePlane.XVec.Y, profilePlane.YVec.Y, n.Y);
                    fromProfile.m_BasisZ = new XYZ(profilePlane.XVec.Z, profilePlane.YVec.Z, n.Z);
                    fromProfile.m_Origin = -fromProfile.OfVector(profilePlane.Origin);
                    toPath.m_Origin = path[i];
                    Transform place = toPath * fromProfile;
                    List<List<Curve>> loops = m_Loops.Skip(1).Select(l => l.Select(c => c.CreateTransformed(place)).ToList()).ToList();
                    foreach (Face face in Solid.Prism(loops, t, 0, path[i].DistanceTo(path[i + 1]), null).Faces)
                    {
                        if (refId != null)
                            face.m_Reference = new Reference(refId, solid.Faces.Size, face as PlanarFace);
                        solid.Faces.Append(face);
                    }
                }
            }
            return solid;
        }
    }

    public class Dimension : Element
    {
        /// <summary>The family parameter this dimension is labelled with (family documents).</summary>
        public FamilyParameter FamilyLabel
        {
            get { return m_Document.FamilyManager.get_Parameter(Word("label")); }
            set { m_Document.CheckModifiable(); m_Words["label"] = value.m_sName; }
        }

        internal override BuiltInCategory BuiltInCat { get { return BuiltInCategory.OST_Dimensions; } }
    }

    public class ModelPath
    {
        internal readonly string m_sPath;
        internal ModelPath(string sPath) { m_sPath = sPath; }
    }

    public static class ModelPathUtils
    {
        public static ModelPath ConvertUserVisiblePathToModelPath(string strPath) { return new ModelPath(strPath); }
        public static string ConvertModelPathToUserVisiblePath(ModelPath path) { return path.m_sPath; }
    }

    public class RevitLinkOptions
    {
        private readonly bool m_bRelative;
        public RevitLinkOptions(bool relative) { m_bRelative = relative; }
        public bool IsRelative { get { return m_bRelative; } }
    }

    public class RevitLinkLoadResult
    {
        private readonly ElementId m_Id;
        internal RevitLinkLoadResult(ElementId id) { m_Id = id; }
        public ElementId ElementId { get { return m_Id; } }
    }

    public class RevitLinkType : ElementType
    {
        /// <summary>Links a saved project file; the type is named after the file.</summary>
        public static RevitLinkLoadResult Create(Document document, ModelPath path, RevitLinkOptions options)
        {
            string sPath = RevitFile.LocalPath(path.m_sPath);
            if (!System.IO.File.Exists(sPath))
                throw new ArgumentException("The model path does not point to an existing file: " + path.m_sPath);
            RevitLinkType linkType = new RevitLinkType();
            linkType.m_sName = System.IO.Path.GetFileName(sPath);
            linkType.m_Words["path"] = path.m_sPath;
            linkType.m_Words["pathtype"] = options.IsRelative ? "Relative" : "Absolute";
            document.AddElement(linkType);
            return new RevitLinkLoadResult(linkType.Id);
        }

        internal override bool UniqueName { get { return false; } }
        internal override BuiltInCategory BuiltInCat { get { return BuiltInCategory.OST_RvtLinks; } }
    }

    public class RevitLinkInstance : Element
    {
        public static RevitLinkInstance Create(Document document, ElementId revitLinkTypeId)
        {
            RevitLinkType linkType = document.GetElement(revitLinkTypeId) as RevitLinkType;
            if (linkType == null)
                throw new ArgumentException("revitLinkTypeId is not a RevitLinkType.");
            RevitLinkInstance instance = new RevitLinkInstance();
            instance.m_sName = linkType.Name;
            instance.m_Links["type"] = revitLinkTypeId;
            document.AddElement(instance);
            return instance;
        }

        internal override BuiltInCategory BuiltInCat { get { return BuiltInCategory.OST_RvtLinks; } }
    }

    public static class ElementTransformUtils
    {
        /// <summary>Turns the element's points, directions and curves about the axis line.</summary>
        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle)
        {
            document.CheckModifiable();
            Element element = document.GetElement(elementToRotate);
            element.TransformBy(Transform.CreateRotationAtPoint(axis.Direction, angle, axis.GetEndPoint(0)));
        }

        public static bool CanMirrorElement(Document document, ElementId elemId)
        {
            return document.GetElement(elemId) != null;
        }

        /// <summary>Adds a mirrored copy of the element; the element itself stays.</summary>
        public static void MirrorElement(Document document, ElementId elementToMirror, Plane plane)
        {
            Element copy = document.GetElement(elementToMirror).Copy();
            copy.TransformBy(Transform.CreateReflection(plane));
            copy.m_Words["mirrored"] = "true";
            document.AddElement(copy);
        }
    }
}

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural, Beam, Brace, Column, Footing, UnknownFraming }
}
