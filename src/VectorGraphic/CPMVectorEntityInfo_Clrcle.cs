/*
 * Describes a circle edge by a centre point, a second point and a radius text, and converts it to
 * and from the edge text a junction face stores. Writing emits the centre, the second point, then
 * the radius followed by ';', the layout BuildBianInfo splits back into three fields. Rebuilding
 * resolves both points and then the radius, and fails if any of them fails.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;

namespace FenleVio.VectorGraphic
{
    /// <summary>
    /// CPMVectorEntityInfo_Clrcle，点信息（圆）
    /// </summary>
    class CPMVectorEntityInfo_Clrcle : CPMVectorEntityInfo_Bian
    {
        protected CPMVectorEntityInfo_Pt m_PtCenter;//圆心
        protected CPMVectorEntityInfo_Pt m_PtVer;//垂峰方向上任意一点（垂峰方向）
        /// <summary>
        /// Kept as text so ReBuildVectorInfo can replace it with the resolved value.
        /// </summary>
        protected string m_strRadio;//半径

        public CPMVectorEntityInfo_Clrcle()
        {
            m_BianType = CPMVectorEntityInfo_Bian.EntityInfoBianType.Bian_Clrcie;
            m_PtCenter = new CPMVectorEntityInfo_Pt();
            m_PtVer = new CPMVectorEntityInfo_Pt();
        }
        ~CPMVectorEntityInfo_Clrcle()
        { }

        /// <summary>
        /// 从点信息建立点
        /// </summary>
        /// <param name="strBianInfo"></param>
        /// <returns></returns>
        public override bool BuildBianInfo(string strBianInfo)
        {
            // Three ';' fields: the centre, a point on the vertical direction, and the radius.
            // Empty parts, such as after the written trailing ';', are dropped. Only the points are
            // checked here; the radius is stored as given.
            string[] strStrArr = strBianInfo.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (strStrArr.Length != 3)
                return false;
            if (!m_PtCenter.BuildVectorPt(strStrArr[0]))
                return false;
            if (!m_PtVer.BuildVectorPt(strStrArr[1]))
                return false;
            m_strRadio = strStrArr[2];
            return true;
        }
        /// <summary>
        /// 从点信息写入点
        /// </summary>
        /// <param name="strBianInfo"></param>
        /// <returns></returns>
        public override bool BuildDataSetInfo(ref string strBianInfo)
        {
            string strTempBufCenter = "";
            string strTempBufVer = "";
            if (!m_PtCenter.BuildDataSetInfo(ref strTempBufCenter))
                return false;
            if (!m_PtVer.BuildDataSetInfo(ref strTempBufVer))
                return false;
            StringBuilder temStrBuilder = new StringBuilder();
            temStrBuilder.Append(strTempBufCenter);
            temStrBuilder.Append(strTempBufVer);
            // Example: radius "10" is written as "10;" after the two point texts, so the ';' split
            // in BuildBianInfo sees it as its own field.
            temStrBuilder.Append(m_strRadio);
            temStrBuilder.Append(';');
            strBianInfo = temStrBuilder.ToString();
            return true;
        }

        public override bool ReBuildVectorInfo(Hashtable comParmsMap)
        {
            if (!m_PtCenter.ReBuildVectorInfo(comParmsMap))
                return false;
            if (!m_PtVer.ReBuildVectorInfo(comParmsMap))
                return false;
            string strTempVal = "";
            // A radius that cannot be resolved fails the whole edge and keeps its old text, while
            // the two points rebuilt just before keep their new values.
            if (CPMVectorEntityInfo_Pt.VectorGraphic_ReSumParmValue(m_strRadio, ref strTempVal, comParmsMap, true))
            {
                m_strRadio = strTempVal;
            }
            else
                return false;

            return true;
        }


        public CPMVectorEntityInfo_Pt PtCenter
        { get { return m_PtCenter; } }
        public CPMVectorEntityInfo_Pt PtVer
        { get { return m_PtVer; } }
        public string Radio
        { get { return m_strRadio; } }
    }
}
