using System.Collections.Generic;
using System.Globalization;
using Autodesk.Revit.DB;
using FenleVio.Common;
using FenleVio.Data;
using FenleVio.Geo;

namespace FenleVio.Logic
{
    /// <summary>
    /// 轴网: 从指定楼层的详细参数读取轴线(水平,垂直,斜,弧,其他 五个 AxisLineData 字符串)。
    /// 每个字符串为 "名称,起点X,起点Y,终点X,终点Y[,凸度]" 以 ';' 分隔, 坐标为毫米。
    /// </summary>
    class CBimAxis
    {
        protected List<CBimBorder> m_AxisBorderArr;
        protected List<string> m_AxisNameArr;

        /// <summary>
        /// iFloorId 为存放轴网的楼层ID
        /// </summary>
        public CBimAxis(int iFloorId)
        {
            m_AxisBorderArr = new List<CBimBorder>();
            m_AxisNameArr = new List<string>();

            CBimAccess_SimFloor_ParmMap parmMap = new CBimAccess_SimFloor_ParmMap(CBIMDataInterface.Instance().ConnectOpr, iFloorId);
            // Walks every key from HOR to OTHER by numeric value, so any key declared between them
            // is also read as axis data.
            for (int iKey = (int)BimDetailParm.DetailParmKey.eParmKeyString_AxisLineData_HOR; iKey <= (int)BimDetailParm.DetailParmKey.eParmKeyString_AxisLineData_OTHER; iKey++)
            {
                foreach (int iObjId in parmMap.GetObjIdArr(iKey))
                {
                    string sAxisData = "";
                    parmMap.GetAsString(iObjId, iKey, ref sAxisData);
                    foreach (string sAxis in Unit.SplitString(sAxisData, ';'))
                    {
                        // Fields after index 5 are ignored. Fewer than five fields throws
                        // IndexOutOfRangeException, and a bad number throws FormatException, which
                        // aborts the whole constructor.
                        string[] sItemArr = sAxis.Split(',');
                        // The invariant culture keeps '.' as the decimal point whatever the system
                        // locale is. Without a sixth field the bulge is 0.
                        double dBugle = sItemArr.Length > 5 ? double.Parse(sItemArr[5], CultureInfo.InvariantCulture) : 0;
                        // Z is always 0, so every axis lies in one plane.
                        XYZ startPt = new XYZ(double.Parse(sItemArr[1], CultureInfo.InvariantCulture), double.Parse(sItemArr[2], CultureInfo.InvariantCulture), 0);
                        XYZ endPt = new XYZ(double.Parse(sItemArr[3], CultureInfo.InvariantCulture), double.Parse(sItemArr[4], CultureInfo.InvariantCulture), 0);
                        m_AxisBorderArr.Add(new CBimBorder(startPt, endPt, dBugle));
                        // Each name is added together with its border, so index i refers to the
                        // same axis in both lists.
                        m_AxisNameArr.Add(sItemArr[0].Trim());
                    }
                }
            }
        }

        public List<CBimBorder> AxisBorderArr
        {
            get { return m_AxisBorderArr; }
        }

        public List<string> AxisNameArr
        {
            get { return m_AxisNameArr; }
        }
    }
}
