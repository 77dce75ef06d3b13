/*
 * Sets out the steps for building reference planes from a section loop. TryBuildJmAlignment
 * collects line end points and a normal, then asks for horizontal and then vertical reference
 * planes, stopping at the first false. Both plane builders return false here, so subclasses
 * override them to do the work.
 */
using System;

using System.Collections.Generic;

using Autodesk.Revit.DB;
using FenleVio.Common;

namespace FenleVio.VelleRa.JMAlignment
{
    class CJMAlignment_Base
    {
        /// <summary>
        /// The plane lists are local and dropped after the calls. The result is only the bool,
        /// while any planes created remain in familyDoc.
        /// </summary>
        public virtual bool TryBuildJmAlignment(Document familyDoc, View pViewPlan, CurveArray pJmLoop)
        {
            List<XYZ> ptArr = new List<XYZ>();
            XYZ curveVer = new XYZ();
            if (!TryGetJmCurveAtArr(pJmLoop, ref ptArr, ref curveVer))
                return false;

            List<ReferencePlane> hRefPlaneArr = new List<ReferencePlane>();
            // Vertical planes are built only if the horizontal step returned true.
            if (!BuildHorVerReferencePlanes(familyDoc, pViewPlan, ptArr, curveVer, ref hRefPlaneArr))
                return false;

            List<ReferencePlane> vRefPlaneArr = new List<ReferencePlane>();
            if (!BuildVorVerReferencePlanes(familyDoc, pViewPlan, ptArr, curveVer, ref vRefPlaneArr))
                return false;

            return true;
        }

        protected virtual bool BuildHorVerReferencePlanes(Document familyDoc, View pViewPlan, List<XYZ> ptArr, XYZ curveVer, ref List<ReferencePlane> refPlaneArr)
        {
            return false;
        }
        protected virtual bool BuildVorVerReferencePlanes(Document familyDoc, View pViewPlan, List<XYZ> ptArr, XYZ curveVer, ref List<ReferencePlane> refPlaneArr)
        {
            return false;
        }

        /// <summary>
        /// Overridable hook that by default defers to GetCurvePtArr.
        /// </summary>
        protected virtual bool TryGetJmCurveAtArr(CurveArray pJmLoop, ref List<XYZ> ptArr, ref XYZ curveVer)
        {
            return GetCurvePtArr(pJmLoop, ref ptArr, ref curveVer);
        }

        protected bool GetCurvePtArr(CurveArray pJmLoop, ref List<XYZ> ptArr, ref XYZ curveVer)
        {
            // A loop of zero or one curve fails before any point is read.
            if (pJmLoop.Size <= 1)
                return false;

            foreach (Curve curve in pJmLoop)
            {
                // Exact type test, so only Line curves give points and arcs or other curve kinds
                // in the loop are skipped.
                if (typeof(Line) == curve.GetType())
                {
                    Line line = (Line)curve;
                    XYZ ptStart = line.GetEndPoint(0);
                    XYZ ptEnd = line.GetEndPoint(1);

                    GeoFun.AddPt2PtArr(ptArr, ptStart);
                    GeoFun.AddPt2PtArr(ptArr, ptEnd);
                }
            }

            // Fewer than three points, for example a loop without lines, fails here.
            if (ptArr.Count < 3)
                return false;

            // The origin is offered to the point list only after the three-point check.
            GeoFun.AddPt2PtArr(ptArr, new XYZ(0, 0, 0));
            XYZ v1 = ptArr[0] - ptArr[1];
            XYZ v2 = ptArr[2] - ptArr[1];
            // The normal of the first three points, from v2 × v1. For example, points (1,0,0),
            // (0,0,0) and (0,1,0) give v1 = (1,0,0), v2 = (0,1,0) and curveVer = (0,0,-1).
            curveVer = v2.CrossProduct(v1);

            return true;
        }

    }
}
