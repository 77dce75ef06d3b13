// Stand-in for the Revit API: geometry (vectors, transforms, curves, planes, solids with planar faces). Lengths in feet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        private readonly double m_dX, m_dY, m_dZ;

        public XYZ() { }
        public XYZ(double x, double y, double z) { m_dX = x; m_dY = y; m_dZ = z; }

        public double X { get { return m_dX; } }
        public double Y { get { return m_dY; } }
        public double Z { get { return m_dZ; } }
        public static XYZ Zero { get { return new XYZ(0, 0, 0); } }
        public static XYZ BasisX { get { return new XYZ(1, 0, 0); } }
        public static XYZ BasisY { get { return new XYZ(0, 1, 0); } }
        public static XYZ BasisZ { get { return new XYZ(0, 0, 1); } }

        public static XYZ operator +(XYZ a, XYZ b) { return new XYZ(a.m_dX + b.m_dX, a.m_dY + b.m_dY, a.m_dZ + b.m_dZ); }
        public static XYZ operator -(XYZ a, XYZ b) { return new XYZ(a.m_dX - b.m_dX, a.m_dY - b.m_dY, a.m_dZ - b.m_dZ); }
        public static XYZ operator -(XYZ a) { return new XYZ(-a.m_dX, -a.m_dY, -a.m_dZ); }
        public static XYZ operator *(XYZ a, double d) { return new XYZ(a.m_dX * d, a.m_dY * d, a.m_dZ * d); }
        public static XYZ operator *(double d, XYZ a) { return a * d; }
        public static XYZ operator /(XYZ a, double d) { return new XYZ(a.m_dX / d, a.m_dY / d, a.m_dZ / d); }

        public double GetLength() { return Math.Sqrt(DotProduct(this)); }
        public bool IsZeroLength() { return GetLength() == 0; }
        public double DotProduct(XYZ source) { return m_dX * source.m_dX + m_dY * source.m_dY + m_dZ * source.m_dZ; }

        public XYZ CrossProduct(XYZ source)
        {
            return new XYZ(m_dY * source.m_dZ - m_dZ * source.m_dY, m_dZ * source.m_dX - m_dX * source.m_dZ, m_dX * source.m_dY - m_dY * source.m_dX);
        }

        /// <summary>单位向量；零向量原样返回</summary>
        public XYZ Normalize()
        {
            double dLen = GetLength();
            return dLen == 0 ? new XYZ(0, 0, 0) : this / dLen;
        }

        public double DistanceTo(XYZ source) { return (this - source).GetLength(); }

        /// <summary>夹角，0 到 π</summary>
        public double AngleTo(XYZ source)
        {
            return Math.Atan2(CrossProduct(source).GetLength(), DotProduct(source));
        }

        /// <summary>投影到法向为 normal 的平面后，从本向量逆时针转到 right 的角度，0 到 2π</summary>
        public double AngleOnPlaneTo(XYZ right, XYZ normal)
        {
            XYZ n = normal.Normalize();
            XYZ a = this - n * DotProduct(n);
            XYZ b = right - n * right.DotProduct(n);
            double dAngle = Math.Atan2(a.CrossProduct(b).DotProduct(n), a.DotProduct(b));
            return dAngle < 0 ? dAngle + 2 * Math.PI : dAngle;
        }

        public bool IsAlmostEqualTo(XYZ source) { return IsAlmostEqualTo(source, 1.0e-9); }
        public bool IsAlmostEqualTo(XYZ source, double tolerance) { return DistanceTo(source) <= tolerance; }

        public override string ToString() { return string.Format("({0}, {1}, {2})", m_dX, m_dY, m_dZ); }
    }

    /// <summary>Affine transform: Origin plus the images of the three axes.</summary>
    public class Transform
    {
        internal XYZ m_Origin = XYZ.Zero, m_BasisX = XYZ.BasisX, m_BasisY = XYZ.BasisY, m_BasisZ = XYZ.BasisZ;

        public static Transform Identity { get { return new Transform(); } }
        /// <summary>
        /// Origin and the three basis properties have only getters in this stub, unlike Revit's
        /// Transform, where callers can set them; only code inside this assembly can change a
        /// transform here.
        /// </summary>
        public XYZ Origin { get { return m_Origin; } }
        public XYZ BasisX { get { return m_BasisX; } }
        public XYZ BasisY { get { return m_BasisY; } }
        public XYZ BasisZ { get { return m_BasisZ; } }

        /// <summary>绕过 origin、方向为 axis 的轴旋转 angle（右手法则）</summary>
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            XYZ k = axis.Normalize();
            double c = Math.Cos(angle), s = Math.Sin(angle);
            Transform t = new Transform();
            // Rodrigues: v' = v c + (k x v) s + k (k.v)(1-c)
            t.m_BasisX = Rotate(XYZ.BasisX, k, c, s);
            t.m_BasisY = Rotate(XYZ.BasisY, k, c, s);
            t.m_BasisZ = Rotate(XYZ.BasisZ, k, c, s);
            t.m_Origin = origin - t.OfVector(origin);
            return t;
        }

        public static Transform CreateTranslation(XYZ vector)
        {
            Transform t = new Transform();
            t.m_Origin = vector;
            return t;
        }

        /// <summary>关于平面的镜像</summary>
        public static Transform CreateReflection(Plane plane)
        {
            XYZ n = plane.Normal.Normalize();
            Transform t = new Transform();
            t.m_BasisX = XYZ.BasisX - n * (2 * n.X);
            t.m_BasisY = XYZ.BasisY - n * (2 * n.Y);
            t.m_BasisZ = XYZ.BasisZ - n * (2 * n.Z);
            t.m_Origin = n * (2 * n.DotProduct(plane.Origin));
            return t;
        }

        private static XYZ Rotate(XYZ v, XYZ k, double c, double s)
        {
            return v * c + k.CrossProduct(v) * s + k * (k.DotProduct(v) * (1 - c));
        }

        public XYZ OfVector(XYZ vec) { return m_BasisX * vec.X + m_BasisY * vec.Y + m_BasisZ * vec.Z; }
        public XYZ OfPoint(XYZ point) { return m_Origin + OfVector(point); }

        /// <summary>left * right 先施加 right，再施加 left</summary>
        public static Transform operator *(Transform left, Transform right)
        {
            Transform t = new Transform();
            t.m_BasisX = left.OfVector(right.m_BasisX);
            t.m_BasisY = left.OfVector(right.m_BasisY);
            t.m_BasisZ = left.OfVector(right.m_BasisZ);
            t.m_Origin = left.OfPoint(right.m_Origin);
            return t;
        }
    }

    public class Plane
    {
        private readonly XYZ m_Normal, m_Origin, m_XVec, m_YVec;

        public Plane(XYZ normal, XYZ origin)
        {
            m_Normal = normal.Normalize();
            m_Origin = origin;
            // 平面内的 X 方向：法向接近 Z 时取全局 X，否则取 Z 与法向的叉积
            XYZ xVec = Math.Abs(m_Normal.Z) > 0.999999 ? XYZ.BasisX : XYZ.BasisZ.CrossProduct(m_Normal).Normalize();
            m_XVec = (xVec - m_Normal * xVec.DotProduct(m_Normal)).Normalize();
            m_YVec = m_Normal.CrossProduct(m_XVec);
        }

        public XYZ Normal { get { return m_Normal; } }
        public XYZ Origin { get { return m_Origin; } }
        public XYZ XVec { get { return m_XVec; } }
        public XYZ YVec { get { return m_YVec; } }
    }

    public abstract class GeometryObject { }

    public abstract class Curve : GeometryObject
    {
        public abstract XYZ GetEndPoint(int index);
        public abstract Curve CreateTransformed(Transform transform);
        public abstract double Length { get; }
        /// <summary>Points along the curve from start to end (a line gives its two ends).</summary>
        internal abstract List<XYZ> Tessellate();
    }

    public class Line : Curve
    {
        /// <summary>Revit's short-curve tolerance (1/32 inch, in feet).</summary>
        internal const double ShortCurveTolerance = 0.00256026455729167;
        private readonly XYZ m_Start, m_End;

        internal Line(XYZ start, XYZ end) { m_Start = start; m_End = end; }

        /// <summary>两端点之间的直线；过短时像 Revit 一样抛出异常</summary>
        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1.DistanceTo(endpoint2) < ShortCurveTolerance)
                throw new ArgumentException("Curve length is too small for Revit's tolerance (as identified by Application.ShortCurveTolerance).");
            return new Line(endpoint1, endpoint2);
        }

        public XYZ Direction { get { return (m_End - m_Start).Normalize(); } }
        public XYZ Origin { get { return m_Start; } }
        public override double Length { get { return m_Start.DistanceTo(m_End); } }
        /// <summary>
        /// Any index other than 0 gives the end point in this stub, unlike Revit, which throws for
        /// an index that is not 0 or 1.
        /// </summary>
        public override XYZ GetEndPoint(int index) { return index == 0 ? m_Start : m_End; }
        public override Curve CreateTransformed(Transform transform) { return new Line(transform.OfPoint(m_Start), transform.OfPoint(m_End)); }
        internal override List<XYZ> Tessellate() { return new List<XYZ> { m_Start, m_End }; }
    }

    public class Arc : Curve
    {
        private readonly XYZ m_Center, m_XDir, m_YDir;
        private readonly double m_dRadius, m_dEndAngle;

        /// <summary>Arc from angle 0 (center + XDir*radius) counter-clockwise about XDir x YDir to dEndAngle.</summary>
        internal Arc(XYZ center, double dRadius, XYZ xDir, XYZ yDir, double dEndAngle)
        {
            m_Center = center; m_dRadius = dRadius; m_XDir = xDir; m_YDir = yDir; m_dEndAngle = dEndAngle;
        }

        /// <summary>从起点经过 pointOnArc 到终点的圆弧；三点共线时抛出异常</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ a = end1 - end0, b = pointOnArc - end0;
            XYZ axb = a.CrossProduct(b);
            double d2 = axb.DotProduct(axb);
            if (d2 < 1.0e-18 || a.GetLength() < Line.ShortCurveTolerance)
                throw new ArgumentException("The three points are colinear or too close, so no arc can pass through them.");
            // 外接圆圆心
            XYZ center = end0 + (b.CrossProduct(axb) * a.DotProduct(a) + axb.CrossProduct(a) * b.DotProduct(b)) / (2 * d2);
            // 起点、弧上点、终点按此顺序绕法向逆时针
            XYZ normal = (-axb).Normalize();
            XYZ xDir = (end0 - center).Normalize();
            XYZ yDir = normal.CrossProduct(xDir);
            double dRadius = end0.DistanceTo(center);
            XYZ vEnd = end1 - center;
            double dEnd = Math.Atan2(vEnd.DotProduct(yDir), vEnd.DotProduct(xDir));
            if (dEnd <= 0) dEnd += 2 * Math.PI;
            return new Arc(center, dRadius, xDir, yDir, dEnd);
        }

        public XYZ Center { get { return m_Center; } }
        public double Radius { get { return m_dRadius; } }
        public XYZ Normal { get { return m_XDir.CrossProduct(m_YDir); } }
        public override double Length { get { return m_dRadius * m_dEndAngle; } }

        internal XYZ PointAt(double dAngle)
        {
            return m_Center + m_XDir * (m_dRadius * Math.Cos(dAngle)) + m_YDir * (m_dRadius * Math.Sin(dAngle));
        }

        /// <summary>
        /// As with Line, any nonzero index gives the end at m_dEndAngle here, whereas Revit throws
        /// for an index outside 0 and 1.
        /// </summary>
        public override XYZ GetEndPoint(int index) { return PointAt(index == 0 ? 0 : m_dEndAngle); }

        public override Curve CreateTransformed(Transform transform)
        {
            XYZ xDir = transform.OfVector(m_XDir), yDir = transform.OfVector(m_YDir);
            return new Arc(transform.OfPoint(m_Center), m_dRadius * xDir.GetLength(), xDir.Normalize(), yDir.Normalize(), m_dEndAngle);
        }

        internal override List<XYZ> Tessellate()
        {
            int iCount = Math.Max(2, (int)Math.Ceiling(m_dEndAngle / (Math.PI / 12)));
            List<XYZ> pts = new List<XYZ>();
            for (int i = 0; i <= iCount; i++)
                pts.Add(PointAt(m_dEndAngle * i / iCount));
            return pts;
        }
    }

    public class CurveArray : IEnumerable
    {
        private readonly List<Curve> m_Curves = new List<Curve>();

        public int Size { get { return m_Curves.Count; } }
        public bool IsEmpty { get { return m_Curves.Count == 0; } }
        public void Append(Curve item) { m_Curves.Add(item); }
        public Curve get_Item(int index) { return m_Curves[index]; }
        public void set_Item(int index, Curve item) { m_Curves[index] = item; }
        [IndexerName("Items")]
        public Curve this[int index] { get { return m_Curves[index]; } set { m_Curves[index] = value; } }
        public IEnumerator GetEnumerator() { return m_Curves.GetEnumerator(); }
        internal List<Curve> ToList() { return new List<Curve>(m_Curves); }
    }

    public class CurveArrArray : IEnumerable
    {
        private readonly List<CurveArray> m_Arrays = new List<CurveArray>();

        public int Size { get { return m_Arrays.Count; } }
        public bool IsEmpty { get { return m_Arrays.Count == 0; } }
        public void Append(CurveArray item) { m_Arrays.Add(item); }
        public CurveArray get_Item(int index) { return m_Arrays[index]; }
        [IndexerName("Items")]
        public CurveArray this[int index] { get { return m_Arrays[index]; } }
        public IEnumerator GetEnumerator() { return m_Arrays.GetEnumerator(); }
    }

    /// <summary>What a geometry query returns: here the solids of extrusions, sweeps and floors.</summary>
    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        internal readonly List<GeometryObject> m_Objects = new List<GeometryObject>();
        public IEnumerator<GeometryObject> GetEnumerator() { return m_Objects.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_Objects.GetEnumerator(); }
    }

    public class Options
    {
        public bool ComputeReferences { get; set; }
    }

    public enum SetComparisonResult { Disjoint = 8, Overlap = 16, Subset = 32, Superset = 64, Equal = 128 }

    public class Solid : GeometryObject
    {
        internal readonly FaceArray m_Faces = new FaceArray();
        public FaceArray Faces { get { return m_Faces; } }

        /// <summary>
        /// Prism of closed loops (first the outer one, the rest holes) lying on a plane with normal n, moved along
        /// n*(dStart..dEnd). Faces: bottom cap (-n), top cap (+n), then one side per loop edge, outward; a line edge
        /// gives a PlanarFace, an arc edge a curved Face. With element set, faces get References "id:index".
        /// </summary>
        internal static Solid Prism(List<List<Curve>> loops, XYZ n, double dStart, double dEnd, ElementId elemId)
        {
            Solid solid = new Solid();
            XYZ vStart = n * dStart, vEnd = n * dEnd;
            List<List<XYZ>> polys = new List<List<XYZ>>();
            foreach (List<Curve> loop in loops)
            {
                List<XYZ> poly = new List<XYZ>();
                foreach (Curve c in loop)
                {
                    List<XYZ> pts = c.Tessellate();
                    for (int i = 0; i < pts.Count - 1; i++) poly.Add(pts[i]);
                }
                polys.Add(poly);
            }
            if (polys.Count == 0 || polys[0].Count < 3)
                return solid;
            solid.Add(new PlanarFace(-n, Shift(polys[0], vStart), polys[0].Count), elemId);
            solid.Add(new PlanarFace(n, Shift(polys[0], vEnd), polys[0].Count), elemId);
            for (int iLoop = 0; iLoop < loops.Count; iLoop++)
            {
                // 外轮廓逆时针（绕 n）时边的外法向为 d x n；内轮廓（洞）取反
                bool bCcw = SignedArea(polys[iLoop], n) > 0;
                double dSign = (bCcw == (iLoop == 0)) ? 1 : -1;
                foreach (Curve c in loops[iLoop])
                {
                    XYZ p0 = c.GetEndPoint(0), p1 = c.GetEndPoint(1);
                    List<XYZ> quad = new List<XYZ> { p0 + vStart, p1 + vStart, p1 + vEnd, p0 + vEnd };
                    if (c is Line)
                        solid.Add(new PlanarFace((p1 - p0).CrossProduct(n).Normalize() * dSign, quad, 4), elemId);
                    else
                        solid.Add(new Face(quad), elemId);
                }
            }
            return solid;
        }

        private void Add(Face face, ElementId elemId)
        {
            if (elemId != null)
                face.m_Reference = new Reference(elemId, m_Faces.Size, face as PlanarFace);
            m_Faces.Append(face);
        }

        private static List<XYZ> Shift(List<XYZ> pts, XYZ v)
        {
            List<XYZ> res = new List<XYZ>();
            foreach (XYZ p in pts) res.Add(p + v);
            return res;
        }

        internal static double SignedArea(List<XYZ> poly, XYZ n)
        {
            XYZ sum = XYZ.Zero;
            for (int i = 0; i < poly.Count; i++)
                sum = sum + poly[i].CrossProduct(poly[(i + 1) % poly.Count]);
            return sum.DotProduct(n) / 2;
        }
    }

    public class FaceArray : IEnumerable
    {
        private readonly List<Face> m_Faces = new List<Face>();
        public int Size { get { return m_Faces.Count; } }
        public bool IsEmpty { get { return m_Faces.Count == 0; } }
        public void Append(Face item) { m_Faces.Add(item); }
        public Face get_Item(int index) { return m_Faces[index]; }
        public IEnumerator GetEnumerator() { return m_Faces.GetEnumerator(); }
    }

    /// <summary>A face, kept as its boundary polygon.</summary>
    public class Face : GeometryObject
    {
        internal Reference m_Reference;
        internal readonly List<XYZ> m_Boundary;

        internal Face(List<XYZ> boundary) { m_Boundary = boundary; }

        /// <summary>Null unless the geometry was read with Options.ComputeReferences.</summary>
        public Reference Reference { get { return m_Reference; } }

        /// <summary>
        /// A face that is not planar always reports Disjoint in this stub, unlike Revit, which
        /// computes the real intersection of the curve with curved faces.
        /// </summary>
        public virtual SetComparisonResult Intersect(Curve curve) { return SetComparisonResult.Disjoint; }
    }

    public class PlanarFace : Face
    {
        private readonly XYZ m_Normal;

        internal PlanarFace(XYZ normal, List<XYZ> boundary, int iCount) : base(boundary.GetRange(0, iCount)) { m_Normal = normal; }

        public XYZ FaceNormal { get { return m_Normal; } }
        public XYZ Origin { get { return m_Boundary[0]; } }

        /// <summary>Subset when the curve lies in the face, Overlap when it crosses it, else Disjoint.</summary>
        public override SetComparisonResult Intersect(Curve curve)
        {
            // The curve is checked only at its tessellated points (an arc in steps of at most 15
            // degrees), and a cap bounded by arcs holds those chords as its polygon, whereas Revit
            // intersects the exact curve and face.
            List<XYZ> pts = curve.Tessellate();
            bool bAllIn = true;
            for (int i = 0; i < pts.Count; i++)
            {
                if (Math.Abs((pts[i] - Origin).DotProduct(m_Normal)) > 1.0e-6 || !Contains(pts[i]))
                    bAllIn = false;
            }
            if (bAllIn)
                return SetComparisonResult.Subset;
            for (int i = 0; i < pts.Count - 1; i++)
            {
                double d0 = (pts[i] - Origin).DotProduct(m_Normal), d1 = (pts[i + 1] - Origin).DotProduct(m_Normal);
                if (d0 * d1 <= 0 && d0 != d1 && Contains(pts[i] + (pts[i + 1] - pts[i]) * (d0 / (d0 - d1))))
                    return SetComparisonResult.Overlap;
            }
            return SetComparisonResult.Disjoint;
        }

        /// <summary>Point (on the plane) inside the boundary polygon or on its edge.</summary>
        private bool Contains(XYZ p)
        {
            Plane plane = new Plane(m_Normal, Origin);
            double px = (p - Origin).DotProduct(plane.XVec), py = (p - Origin).DotProduct(plane.YVec);
            bool bIn = false;
            for (int i = 0, j = m_Boundary.Count - 1; i < m_Boundary.Count; j = i++)
            {
                double xi = (m_Boundary[i] - Origin).DotProduct(plane.XVec), yi = (m_Boundary[i] - Origin).DotProduct(plane.YVec);
                double xj = (m_Boundary[j] - Origin).DotProduct(plane.XVec), yj = (m_Boundary[j] - Origin).DotProduct(plane.YVec);
                double dCross = (px - xi) * (yj - yi) - (py - yi) * (xj - xi);
                if (Math.Abs(dCross) < 1.0e-9 && px >= Math.Min(xi, xj) - 1.0e-9 && px <= Math.Max(xi, xj) + 1.0e-9
                    && py >= Math.Min(yi, yj) - 1.0e-9 && py <= Math.Max(yi, yj) + 1.0e-9)
                    return true;
                if ((yi > py) != (yj > py) && px < (xj - xi) * (py - yi) / (yj - yi) + xi)
                    bIn = !bIn;
            }
            return bIn;
        }
    }

    /// <summary>Points at an element, or at one face of its solid; a planar reference knows its plane.</summary>
    public class Reference
    {
        private readonly ElementId m_ElementId;
        private readonly int m_iFace;
        internal readonly XYZ m_PlaneNormal;

        internal Reference(ElementId elemId, int iFace, PlanarFace face)
        {
            m_ElementId = elemId; m_iFace = iFace;
            m_PlaneNormal = face == null ? null : face.FaceNormal;
        }

        internal Reference(ElementId elemId, XYZ planeNormal)
        {
            m_ElementId = elemId; m_iFace = -1; m_PlaneNormal = planeNormal;
        }

        public ElementId ElementId { get { return m_ElementId; } }

        /// <summary>"id" or "id:face index", as written in the plain file.</summary>
        public override string ToString() { return m_iFace < 0 ? m_ElementId.ToString() : m_ElementId + ":" + m_iFace; }
    }

    public class ReferenceArray : IEnumerable
    {
        private readonly List<Reference> m_Refs = new List<Reference>();
        public int Size { get { return m_Refs.Count; } }
        public void Append(Reference reference) { m_Refs.Add(reference); }
        public Reference get_Item(int index) { return m_Refs[index]; }
        public IEnumerator GetEnumerator() { return m_Refs.GetEnumerator(); }
    }
}
