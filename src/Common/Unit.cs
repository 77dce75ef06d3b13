/*
 * Static helpers for a Revit add-in: finding the folder of the running assembly, turning
 * millimetre values and points into the feet that Revit's API works in, evaluating arithmetic
 * text, splitting and formatting strings, and scaling lengths between feet and a document's
 * display length unit. CovertFromAPI multiplies by a factor from ImperialDutRatio and CovertToAPI
 * divides by the same factor, so the two undo each other for any unit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace FenleVio.Common
{ 
    static class Unit
    {
        /// <summary>
        /// A rounded constant; the angle check below uses Math.PI, not this field.
        /// </summary>
        public static double PI = 3.1415926;

        /// <summary>
        /// 获取运行目录.
        /// </summary>
        public static bool GetSysDataPath(out string sSysPath)
        {
            // An out parameter must be assigned before the catch can return, so callers get an
            // empty string when false is returned.
            sSysPath = "";
            try
            {
                string sAppPath = Assembly.GetExecutingAssembly().Location;
                sSysPath = Path.GetDirectoryName(sAppPath);
            }
            catch (Exception ex)
            {
                ShowMessageBox("获取系统路径失败，请重新安装软件!" + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 构件是否需要旋转.
        /// </summary>
        public static bool CheckNeedRotate(double dAnagle)
        {
            // Angles within 0.0001 of zero or of a full positive turn need no rotation: 6.2831
            // differs from 2π by about 0.00009 and returns false, while -2π returns true.
            double fAns = Math.Abs(dAnagle);
            if (fAns <= 0.0001)
                return false;
            else if (Math.Abs(2 * Math.PI - dAnagle) <= 0.0001)
                return false;
            else
                return true;
        }

        public static void ShowMessageBox(string sInfo, string sCaption = "示例Revit")
        {
            TaskDialog.Show(sCaption, sInfo);
        }

        //毫米转英尺
        public static double mmToFeet(double mmVal)
        {
            // There are 304.8 mm in a foot, so 3048 mm gives 10 feet.
            return mmVal / 304.8;
        }

        /// <summary>
        /// 毫米转英尺.
        /// </summary>
        public static XYZ Pt_mmToFeet(XYZ temPt)
        {
            return new XYZ(mmToFeet(temPt.X), mmToFeet(temPt.Y), mmToFeet(temPt.Z));
        }


        /// <summary>
        /// 自制计算器.
        /// </summary>
        public static double Calc(string sInfo)
        {
            // An empty string gives 0 without evaluating anything.
            if (sInfo.Length <= 0)
                return 0;
            DataTable data = new DataTable();
            // DataTable.Compute evaluates the text as an expression, so "2*(3+4)" gives 14; text
            // it cannot parse throws.
            object value = data.Compute(sInfo, null);
            return Convert.ToDouble(value);
        }



        /// <summary>
        /// 拆分字符串.
        /// </summary>
        public static List<string> SplitString(String strInfo, char temValue)
        {
            //方法二 使用数组
            List<string> reGloab = new List<string>();
            string[] strArray = strInfo.Split(temValue);//按分隔符将字符串拆为数组
            for (int i = 0; i < strArray.Length; i++)
            {
                // Empty pieces are dropped, so "a,,b," split on ',' gives only "a" and "b".
                if (strArray[i].Length > 0)
                {
                    reGloab.Add(strArray[i]);
                }

            }
            return reGloab;
        }

        /// <summary>
        /// 小数点精度控制.
        /// </summary>
        public static string DoubleToString(double dValue, int iNum)
        {
            // iNum decimals: with 3, 2.34567 gives "2.346" and 1.5 gives "1.500".
            return String.Format("{0:F" + iNum + "}", Math.Round(dValue, iNum));
        }


        ///获取长度单位.
        public static DisplayUnitType GetLengthUnitType(Document document)
        {
            UnitType cType = UnitType.UT_Length;
            Units standart = document.GetUnits();
            try
            {
                FormatOptions length = standart.GetFormatOptions(cType);
                return length.DisplayUnits;
            }
            catch (Exception)
            {
            }
            // Used when reading the length format options throws, so callers always get a unit.
            return DisplayUnitType.DUT_DECIMAL_FEET;
        }


        public static double CovertFromAPI(DisplayUnitType to, double value)
        {
            // The factor is display units per foot: 10 feet to DUT_MILLIMETERS gives 3048, and
            // CovertToAPI(3048, DUT_MILLIMETERS) gives back 10.
            return value * ImperialDutRatio(to);
        }
        public static double CovertToAPI(double value, DisplayUnitType from)
        {
            return value / ImperialDutRatio(from);
        }

        /// <summary>
        /// Fractional inch units share the decimal-inch factor 12, metres-centimetres shares the
        /// metre factor, and any unlisted unit gets 1, so it is handled as feet.
        /// </summary>
        private static double ImperialDutRatio(DisplayUnitType dut)
        {
            switch (dut)
            {
                case DisplayUnitType.DUT_DECIMAL_FEET:
                    {
                        return 1.0;
                    }
                case DisplayUnitType.DUT_FEET_FRACTIONAL_INCHES:
                    return 1.0;
                case DisplayUnitType.DUT_DECIMAL_INCHES:
                    return 12.0;
                case DisplayUnitType.DUT_FRACTIONAL_INCHES:
                    return 12.0;
                case DisplayUnitType.DUT_METERS:
                    return 0.3048;
                case DisplayUnitType.DUT_CENTIMETERS:
                    return 30.48;
                case DisplayUnitType.DUT_MILLIMETERS:
                    return 304.8;
                case DisplayUnitType.DUT_METERS_CENTIMETERS:
                    return 0.3048;
                default:
                    return 1.0;
            }
        }



    }
}
