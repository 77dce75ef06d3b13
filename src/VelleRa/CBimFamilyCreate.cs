/*
 * Builds the solid-model part of a Revit family from drawing data. It holds the Revit application,
 * the family description, the save path and the system folder. Subclasses override DoCreate to
 * produce and save the family. Static lookups find elements by class and exact name, and the
 * findFace overloads pick a planar face of an extrusion by its normal. GetSectionInfo turns a list
 * of edge entities into one profile loop for NewExtrusion, converting each coordinate string with
 * Unit.Calc and then Unit.mmToFeet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.Windows;
using FenleVio.Data.BimEntity;
using FenleVio.VectorGraphic;
using System.Collections;
using FenleVio.Common;
using FenleVio.Data;
using FenleVio.VelleRa.JMAlignment;

namespace FenleVio.VelleRa
{
    /// <summary>
    /// Base of the family builders; the base DoCreate overloads do nothing, so a subclass must
    /// override the one it is called through.
    /// </summary>
    class CBimFamilyCreate : IDisposable
    {
        protected Autodesk.Revit.ApplicationServices.Application m_rvtApp;
        protected CSimBimFamily m_simBimFamily;
        /// <summary>
        /// Target of SaveAs in the single-family builder.
        /// </summary>
        protected string m_sSaveFilePath;
        /// <summary>
        /// Root under which the \sysFamily\结构柱.rft template is opened.
        /// </summary>
        protected string m_sSysDirPath;

        public CBimFamilyCreate(Autodesk.Revit.ApplicationServices.Application rvtApp, CSimBimFamily simBimFamily, string sFamilyPath, string sSysDirPath)
        {
            m_rvtApp = rvtApp;
            m_simBimFamily = simBimFamily;
            m_sSaveFilePath = sFamilyPath;
            m_sSysDirPath = sSysDirPath;
        }

        /// <summary>
        /// Only drops references; no Revit document is closed or released here.
        /// </summary>
        public void Dispose()
        {
            m_simBimFamily = null;
            m_sSaveFilePath = null;
            m_sSysDirPath = null;
            m_rvtApp = null;
        }

        public virtual bool DoCreate()
        {
            return false;
        }
        public virtual bool DoCreate(string sTempFilePath)
        {
            return false;
        }

        /// <summary>
        /// Returns the first element of the given class whose Name matches exactly
        /// (case-sensitive), in collector order, or null if none does.
        /// </summary>
        public static Element findElement(Document famliyDoc, Type targetType, string targetName)
        {
            FilteredElementCollector collector = new FilteredElementCollector(famliyDoc);
            collector.WherePasses(new ElementClassFilter(targetType));
            IEnumerable<Element> targetElems = from element in collector where element.Name.Equals(targetName) select element;
            List<Element> elems = targetElems.ToList();
            if (elems.Count > 0)
            {
                return elems[0];
            }
            return null;
        }

        /// <summary>
        /// Filters by both class and category, then returns the first exact name match, or null
        /// when nothing matches.
        /// </summary>
        public static Element FindSystemFamilyType(Document famliyDoc, Type targetType, string familyTypeName, BuiltInCategory catagory)
        {
            FilteredElementCollector collector = new FilteredElementCollector(famliyDoc);
            collector.OfClass(targetType);
            if (null != collector)
                collector.OfCategory(catagory);

            IList<Element> allElement = collector.ToElements();
            Element familyType = null;
            foreach (Element ele in allElement)
            {
                if (ele.Name.Equals(familyTypeName))
                {
                    familyType = ele;
                    break;
                }
            }

            return familyType;
        }

        /// <summary>
        /// Picks the face with the given normal that contains the reference plane's line from
        /// bubble end to free end, so that of several parallel faces only the one lying on the
        /// plane is returned.
        /// </summary>
        protected PlanarFace findFace(Extrusion pBox, XYZ normal, ReferencePlane refPlane)
        {
            Autodesk.Revit.DB.Options opt = new Options();
            // References are computed so that the returned face carries a Reference usable in
            // NewAlignment.
            opt.ComputeReferences = true;//相关对象参照的模式

            GeometryElement geom = pBox.get_Geometry(opt);
            foreach (GeometryObject geomObj in geom)
            {
                if (geomObj is Solid)
                {
                    Solid solid = geomObj as Solid;
                    FaceArray fa = solid.Faces;
                    foreach (Face f in fa)
                    {
                        PlanarFace planarface = f as PlanarFace;
                        if (null != planarface && planarface.FaceNormal.IsAlmostEqualTo(normal))
                        {
                            XYZ bubbleEnd = refPlane.BubbleEnd;
                            XYZ freeEnd = refPlane.FreeEnd;
                            Line line = Line.CreateBound(bubbleEnd, freeEnd);
                            // Subset means the whole line lies within the face, not just touches
                            // it.
                            if (planarface.Intersect(line) == SetComparisonResult.Subset)
                            {
                                return planarface;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first planar face whose normal is almost equal to the given one, or null;
        /// addAlignments reads .Reference from the result, so ComputeReferences is required here.
        /// </summary>
        protected PlanarFace findFace(Extrusion pBox, XYZ normal)
        {
            Autodesk.Revit.DB.Options opt = new Options();
            opt.ComputeReferences = true;//相关对象参照的模式

            GeometryElement geom = pBox.get_Geometry(opt);
            foreach (GeometryObject geomObj in geom)
            {
                if (geomObj is Solid)
                {
                    Solid solid = geomObj as Solid;
                    FaceArray fa = solid.Faces;
                    foreach (Face f in fa)
                    {
                        PlanarFace planarface = f as PlanarFace;
                        if (null != planarface && planarface.FaceNormal.IsAlmostEqualTo(normal))
                        {
                            return planarface;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same search over geometry the caller already fetched; whether the face has a Reference
        /// depends on the options the caller used.
        /// </summary>
        protected PlanarFace findFace(GeometryElement geomEles, XYZ normal)
        {
            foreach (GeometryObject geomObj in geomEles)
            {
                if (geomObj is Solid)
                {
                    Solid solid = geomObj as Solid;
                    FaceArray fa = solid.Faces;
                    foreach (Face f in fa)
                    {
                        PlanarFace planarface = f as PlanarFace;
                        if (null != planarface && planarface.FaceNormal.IsAlmostEqualTo(normal))
                        {
                            return planarface;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Appends every edge to a single CurveArray, so the edges must follow each other end to
        /// end to form the closed loop NewExtrusion needs. Returns false on a null list, an unknown
        /// edge type or a missing line endpoint. jmCurveArrArray is assigned only on success, which
        /// is why callers can test it for null.
        /// </summary>
        protected bool GetSectionInfo(List<CPMVectorEntityInfo_Bian> temBianArr, int iDTBL, ref CurveArrArray jmCurveArrArray)
        {
            if (null == temBianArr)
            { return false; }

            CurveArray arr = m_rvtApp.Create.NewCurveArray();
            // tempS is shared across iterations and is overwritten by each edge that sets it.
            XYZ tempS = null;
            XYZ tempE = null;
            for (int i = 0; i < temBianArr.Count; i++)
            {
                CPMVectorEntityInfo_Bian d = temBianArr[i];

                // Exact type comparison: a subclass of these edge types falls through to the final
                // else and fails the whole section.
                if (d.GetType() == typeof(CPMVectorEntityInfo_Line))
                {
                    if (!GetPoint3d_PtInfo(((CPMVectorEntityInfo_Line)d).PtStart, ref tempS))
                    {
                        return false;
                    }
                    XYZ Point2 = null;
                    if (!GetPoint3d_PtInfo(((CPMVectorEntityInfo_Line)d).PtEnd, ref Point2))
                    {
                        return false;
                    }
                    Line line = Autodesk.Revit.DB.Line.CreateBound(tempS, Point2);
                    arr.Append(line);
                }
                else if (d.GetType() == typeof(CPMVectorEntityInfo_Clrcle))
                {
                    CPMVectorEntityInfo_Clrcle temD = (CPMVectorEntityInfo_Clrcle)d;
                    GetPoint3d_PtInfo(temD.PtCenter, ref tempS);
                    GetPoint3d_PtInfo(temD.PtVer, ref tempE);
                    double dR = Unit.Calc(temD.Radio);
                }
                else if (d.GetType() == typeof(CPMVectorEntityInfo_ArcDD))
                {
                    //圆弧
                    CPMVectorEntityInfo_ArcDD temD = (CPMVectorEntityInfo_ArcDD)d;
                    XYZ ptHigh = null;
                    XYZ ptStart = null;
                    XYZ ptEnd = null;
                    GetPoint3d_PtInfo(temD.PtHigh, ref ptHigh);
                    GetPoint3d_PtInfo(temD.PtStart, ref ptStart);
                    GetPoint3d_PtInfo(temD.PtEnd, ref ptEnd);

                    double d0 = ptHigh.DistanceTo(ptStart);
                    double d1 = ptStart.DistanceTo(ptEnd);
                    double bulge = Math.Sqrt(Math.Max(((4 * d0 * d0) / (d1 * d1)) - 1, 0.0));

                    XYZ vecAB = ptEnd - ptStart;
                    XYZ vecAC = ptHigh - ptStart;
                    XYZ normalV1 = vecAB.CrossProduct(vecAC);
                    normalV1 = normalV1.Normalize();
                    XYZ normalV2 = new XYZ(0, 0, 1);
                    if (normalV1.IsAlmostEqualTo(normalV2))
                    {
                        bulge = -bulge;
                    }
                    // Arc.Create takes the two ends and a point on the arc, so PtHigh must lie on
                    // the arc between start and end.
                    Autodesk.Revit.DB.Arc arc = Autodesk.Revit.DB.Arc.Create(ptStart, ptEnd, ptHigh);
                    arr.Append(arc);
                }
                else if (d.GetType() == typeof(CPMVectorEntityInfo_XHNBian))
                {
                    //箱涵边汇总
                    CPMVectorEntityInfo_XHNBian temD = (CPMVectorEntityInfo_XHNBian)d;
                    List<XYZ> tempPList = new List<XYZ>();
                    List<double> tempBugList = new List<double>();

                    // Point list and bulge list of one box-culvert edge, whose coordinates are
                    // expressions containing N placeholders.
                    List<CPMVectorEntityInfo_Pt> temPListH = temD.BianPtArr;
                    List<double> tempBug = temD.BianBugleArr;

                    // The edge points are repeated iDTBL times. For copy iK, ">N" becomes iK+1 and
                    // "<N" becomes iDTBL-iK. With iDTBL 3 the pairs are (1,3), (2,2), (3,1), while
                    // a bare N is always 3. tempBug needs at least iDTBL entries.
                    string sdtbl = iDTBL.ToString();
                    for (int iK = 0; iK < iDTBL; iK++)
                    {
                        string sMin = (iK + 1).ToString();
                        string sMax = string.Format("{0:d}", iDTBL - iK);
                        for (int iI = 0; iI < temPListH.Count; iI++)
                        {
                            GetPoint3d_XHBPtInfo(temPListH[iI], sdtbl, sMin, sMax, ref tempS);
                            tempPList.Add(tempS);
                            tempBugList.Add(tempBug[iK]);
                        }
                    }

                    //去除相同的点
                    int imulCount = 0;
                    // Removes neighbouring points that coincide, such as the last point of one
                    // copy and the first of the next, keeping the bulge list in step. Repeats that
                    // are not adjacent stay.
                    while (imulCount < tempPList.Count - 1)
                    {
                        if (tempPList[imulCount].IsAlmostEqualTo(tempPList[imulCount + 1]))
                        {
                            tempPList.RemoveAt(imulCount);
                            tempBugList.RemoveAt(imulCount);
                        }
                        else
                        {
                            imulCount++;
                        }
                    }

                    // Joins consecutive points with straight lines; the last point is not joined
                    // back to the first.
                    int i0 = 0;
                    while (i0 < tempPList.Count - 1)
                    {
                        Autodesk.Revit.DB.Line line = Autodesk.Revit.DB.Line.CreateBound(tempPList[i0], tempPList[i0 + 1]);
                        arr.Append(line);
                        i0++;
                    }
                }
                else
                {
                    return false;
                }
            }

            // A fresh CurveArrArray holding the single loop replaces whatever the caller passed
            // in.
            jmCurveArrArray = m_rvtApp.Create.NewCurveArrArray();
            jmCurveArrArray.Append(arr);

            return true;
        }

        /// <summary>
        /// Each coordinate string goes through Unit.Calc and then Unit.mmToFeet. On a null input it
        /// returns false and leaves pt unchanged.
        /// </summary>
        protected bool GetPoint3d_PtInfo(CPMVectorEntityInfo_Pt ptInfo, ref XYZ pt)
        {
            if (null == ptInfo)
            {
                return false;
            }
            pt = new XYZ(Unit.mmToFeet(Unit.Calc(ptInfo.PtX)), Unit.mmToFeet(Unit.Calc(ptInfo.PtY)), Unit.mmToFeet(Unit.Calc(ptInfo.PtZ)));
            return true;
        }


        //箱涵边界表达式，需要解析
        protected bool GetPoint3d_XHBPtInfo(CPMVectorEntityInfo_Pt pPtInfo, string strDTBL, string strMin, string strMax, ref XYZ temPt)
        {
            if (null == pPtInfo)
            {
                return false;
            }

            string tempX = pPtInfo.PtX;
            tempX = tempX.Replace("<N", strMax);
            tempX = tempX.Replace(">N", strMin);
            tempX = tempX.Replace("N", strDTBL);
            string tempY = pPtInfo.PtY;
            tempY = tempY.Replace("<N", strMax);
            tempY = tempY.Replace(">N", strMin);
            tempY = tempY.Replace("N", strDTBL);
            string tempZ = pPtInfo.PtZ;
            tempZ = tempZ.Replace("<N", strMax);
            tempZ = tempZ.Replace(">N", strMin);
            tempZ = tempZ.Replace("N", strDTBL);
            temPt = new XYZ(Unit.mmToFeet(Unit.Calc(tempX)), Unit.mmToFeet(Unit.Calc(tempY)), Unit.mmToFeet(Unit.Calc(tempZ)));
            return true;
        }
    }
}
