/*
 * Creates reference planes and dimension parameters for a pole section in the given plan view.
 * BuildHorVerReferencePlanes makes one plane per entry of an X-keyed point set, each standing at
 * that X and running along Y. BuildVorVerReferencePlanes does the same per Y value, running along
 * X. A zero key reuses the template's named centre plane instead of creating one. Each pair of
 * neighboring planes gets a length type parameter, B1, B2 and so on for X or A1, A2 and so on for
 * Y, set to the key difference and bound to a dimension between them.
 */
using System.Collections.Generic;
using FenleVio.Common;

using Autodesk.Revit.DB;

namespace FenleVio.VelleRa.JMAlignment
{
    //通用柱族参照实体 (通用柱族OutLine图元)
    class CJMAlignment_Pole : CJMAlignment_Base
    {
        /// <summary>
        /// 创建水平方向参照平面
        /// </summary>
        protected override bool BuildHorVerReferencePlanes(Document familyDoc, View pViewPlan, List<XYZ> ptArr, XYZ curveVer, ref List<ReferencePlane> refPlaneArr)
        {
            // Points are keyed by X. Keys and Values are then read side by side by index.
            CBim_DoubleSortedList<XYZ> ptSortSet = new CBim_DoubleSortedList<XYZ>();
            // minY and maxY track the Y extent of all points and give the plane ends below.
            double minY = 99999;
            double maxY = -9999;
            for (int index = 0; index < ptArr.Count; index++)
            {
                double x = ptArr[index].X;
                double y = ptArr[index].Y;

                if (minY > y)
                    minY = y;

                if (maxY < y)
                    maxY = y;

                ptSortSet.Add(x, ptArr[index]);
            }

            minY -= 10;
            maxY += 10;

            IList<double> keys = ptSortSet.Keys;
            IList<XYZ> values = ptSortSet.Values;
            for (int index = 0; index < values.Count; index++)
            {
                XYZ pt = values[index];
                // Every plane runs over the padded Y range. With minY=-11 and maxY=13, the plane
                // runs from Y=-11 to Y=13 whatever the point's own Y.
                XYZ ptBubble = new XYZ(pt.X, minY, pt.Z);
                XYZ ptFree = new XYZ(pt.X, maxY, pt.Z);

                // A key equal to zero under GeoFun.CompareDbl reuses the template's centre plane
                // found by name, so no new plane is created on the axis.
                if (GeoFun.CompareDbl(keys[index], 0) == 0)
                {
                    ReferencePlane refPlane = CBimFamilyCreate.findElement(familyDoc, typeof(ReferencePlane), "中心(左/右)") as ReferencePlane;
                    refPlaneArr.Add(refPlane);
                    continue;
                }

                ReferencePlane refPlaneAdd = familyDoc.FamilyCreate.NewReferencePlane(ptBubble, ptFree, XYZ.BasisZ, pViewPlan);
                // Names use the position in the set, so a reused centre plane leaves a gap, for
                // example OffsetH_1 then OffsetH_3.
                refPlaneAdd.Name = "OffsetH_" + (index + 1).ToString();
                refPlaneArr.Add(refPlaneAdd);
            }

            FamilyManager familyMng = familyDoc.FamilyManager;
            // refPlaneArr comes in empty from TryBuildJmAlignment, so its index i matches keys[i].
            // n planes give n-1 parameters.
            for (int index = 0; index < refPlaneArr.Count - 1; index++)
            {
                // isInstance false makes each B parameter a type parameter, placed in the geometry
                // group.
                FamilyParameter familyPara = familyMng.AddParameter("B" + (index + 1).ToString(), BuiltInParameterGroup.PG_GEOMETRY, ParameterType.Length, false);
                // The value is the step between neighboring keys. For example, keys -2, 0 and 3
                // give B1 = 2 and B2 = 3.
                double dComponent = keys[index + 1] - keys[index];
                familyMng.Set(familyPara, dComponent);

                ReferencePlane refPlane = refPlaneArr[index];
                ReferencePlane refPlaneEnd = refPlaneArr[index + 1];

                // The dimension line joins the free ends of the two planes at Z 0, which lie on
                // the padded maxY edge.
                XYZ ptRhs = new XYZ(refPlane.FreeEnd.X, refPlane.FreeEnd.Y, 0);
                XYZ ptLhs = new XYZ(refPlaneEnd.FreeEnd.X, refPlaneEnd.FreeEnd.Y, 0);
                Line line = Line.CreateBound(ptRhs, ptLhs);

                ReferenceArray referArr = new ReferenceArray();
                referArr.Append(refPlane.GetReference());
                referArr.Append(refPlaneEnd.GetReference());

                Dimension dim = familyDoc.FamilyCreate.NewDimension(pViewPlan, line, referArr);
                // Labelling the dimension with the parameter lets the parameter value drive the
                // spacing of the two planes.
                dim.FamilyLabel = familyPara;
            }

            return true;
        }
        
        /// <summary>
        /// 创建垂直方向参照平面 
        /// </summary>
        protected override bool BuildVorVerReferencePlanes(Document familyDoc, View pViewPlan, List<XYZ> ptArr, XYZ curveVer, ref List<ReferencePlane> refPlaneArr)
        {
            // Same steps as the horizontal case with X and Y swapped. Points are keyed by Y, and
            // each plane stands at its Y and runs across the padded X range.
            CBim_DoubleSortedList<XYZ> ptSortSet = new CBim_DoubleSortedList<XYZ>();
            double minX = 99999;
            double maxX = -9999;
            for (int index = 0; index < ptArr.Count; index++)
            {
                double y = ptArr[index].Y;
                double x = ptArr[index].X;

                if (minX > x)
                    minX = x;

                if (maxX < x)
                    maxX = x;

                ptSortSet.Add(y, ptArr[index]);
            }

            minX -= 10;
            maxX += 10;

            IList<double> keys = ptSortSet.Keys;
            IList<XYZ> values = ptSortSet.Values;
            for (int index = 0; index < values.Count; index++)
            {
                XYZ pt = values[index];
                XYZ ptBubble = new XYZ(minX, pt.Y, pt.Z);
                XYZ ptFree = new XYZ(maxX, pt.Y, pt.Z);

                if (GeoFun.CompareDbl(keys[index], 0) == 0)
                {
                    // For a zero Y key, the template's front/back centre plane found by name is
                    // reused.
                    ReferencePlane refPlane = CBimFamilyCreate.findElement(familyDoc, typeof(ReferencePlane), "中心(前/后)") as ReferencePlane;
                    refPlaneArr.Add(refPlane);
                    continue;
                }

                ReferencePlane refPlaneAdd = familyDoc.FamilyCreate.NewReferencePlane(ptBubble, ptFree, XYZ.BasisZ, pViewPlan);
                refPlaneAdd.Name = "OffsetV_" + (index + 1).ToString();
                refPlaneArr.Add(refPlaneAdd);
            }

            FamilyManager familyMng = familyDoc.FamilyManager;
            // Neighboring pairs give A1, A2 and so on, valued by the Y key steps and drawn along
            // the padded maxX edge.
            for (int index = 0; index < refPlaneArr.Count - 1; index++)
            {
                FamilyParameter familyPara = familyMng.AddParameter("A" + (index + 1).ToString(), BuiltInParameterGroup.PG_GEOMETRY, ParameterType.Length, false);
                double dComponent = keys[index + 1] - keys[index];
                familyMng.Set(familyPara, dComponent);

                ReferencePlane refPlane = refPlaneArr[index];
                ReferencePlane refPlaneEnd = refPlaneArr[index + 1];

                XYZ ptRhs = new XYZ(refPlane.FreeEnd.X, refPlane.FreeEnd.Y, 0);
                XYZ ptLhs = new XYZ(refPlaneEnd.FreeEnd.X, refPlaneEnd.FreeEnd.Y, 0);
                Line line = Line.CreateBound(ptRhs, ptLhs);

                ReferenceArray referArr = new ReferenceArray();
                referArr.Append(refPlane.GetReference());
                referArr.Append(refPlaneEnd.GetReference());

                Dimension dim = familyDoc.FamilyCreate.NewDimension(pViewPlan, line, referArr);
                dim.FamilyLabel = familyPara;
            }

            return true;
        }
    }
}
