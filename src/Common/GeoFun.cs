/*
 * Static geometry helpers for Revit XYZ points: tolerance-based duplicate detection and insertion
 * into a point list, a tolerant double comparison, and a rotation of a point about the Z axis.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace FenleVio.Common
{
    internal class GeoFun
    {
        /// <summary>
        /// SearchPt passes this tolerance to XYZ.IsAlmostEqualTo, while CompareDbl uses its own,
        /// smaller 0.0001.
        /// </summary>
        public const double dMisDis = 0.001;//坐标误差

        /// <summary>
        /// 是否为重复点
        /// </summary>
        /// <param name="ptArr"></param>
        /// <param name="temPt"></param>
        /// <returns></returns>
        /// 
        public static bool SearchPt(List<XYZ> ptArr, XYZ temPt)
        {

            // Linear scan that stops at the first match; an empty list gives false.
            foreach (XYZ pt in ptArr)
            {
                if (pt.IsAlmostEqualTo(temPt, dMisDis))
                {
                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// 是否为重复点
        /// </summary>
        /// <param name="ptArr"></param>
        /// <param name="temPt"></param>
        /// <returns></returns>
        public static bool AddPt2PtArr(List<XYZ> ptArr, XYZ temPt)
        {
            // A near-duplicate returns false and leaves the list unchanged, so among points within
            // 0.001 of each other the first one added is kept.
            if (SearchPt(ptArr, temPt))
            {
                return false;
            }

            ptArr.Add(temPt);

            return true;
        }

        /// <summary>
        /// 比较两个double值
        /// </summary>
        public static int CompareDbl(double src1, double src2)
        {
            double dDiff = src1 - src2;
            // Differences up to 0.0001 count as equal: 1.00005 against 1.0 gives 0, while 1.001
            // against 1.0 gives 1.
            if (Math.Abs(dDiff) <= 0.0001)
                return 0;
            else if (dDiff > 0)
                return 1;
            else
                return -1;
        }

        public static void Transform_Curve(Transform rotTrans, CurveArrArray jmCurveArrArray)
        {
            for (int i = 0; i < jmCurveArrArray.Size; i++)
            {
                CurveArray curveArray = jmCurveArrArray.get_Item(i);
                for (int j = 0; j < curveArray.Size; j++)
                {
                    Curve curve = curveArray.get_Item(j);
                    curve = curve.CreateTransformed(rotTrans);
                }
            }
        }

        // 绕z轴逆时针旋转
        public static XYZ rotateBy(XYZ temPt, double angle)
        {
            // The angle is in radians, positive counterclockwise seen from +Z, and Z is kept. For
            // example, (1, 0, 5) rotated by π/2 gives (0, 1, 5) up to rounding.
            return new XYZ(temPt.X * Math.Cos(angle) - temPt.Y * Math.Sin(angle),
                temPt.X * Math.Sin(angle) + temPt.Y * Math.Cos(angle),
                temPt.Z);
        }
    }
}
