/*
 * Describes a CFT face by three points read from the QDM column, on top of the GD, relation and
 * DTBL values its base class keeps. Reading builds the points first and calls the base only when
 * all three succeed. Writing puts the three point texts into QDM and lets the base fill the other
 * columns. Rebuilding hides the DTBL entry from the parameter map while the points are resolved,
 * then restores it before the base resolves GD and DTBL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;

namespace FenleVio.VectorGraphic
{
    class CPMVectorEntityInfo_CFT : CPMVectorEntityInfo_SimEnt
    {
        protected CPMVectorEntityInfo_Pt m_Pt1;
        protected CPMVectorEntityInfo_Pt m_Pt2;
        protected CPMVectorEntityInfo_Pt m_Pt3;

        public CPMVectorEntityInfo_CFT()
        {
            m_Pt1 = new CPMVectorEntityInfo_Pt();
            m_Pt2 = new CPMVectorEntityInfo_Pt();
            m_Pt3 = new CPMVectorEntityInfo_Pt();
            m_EntityType = EntityType.Entity_CFT;
        }

        public override bool BuildEntInfo(string strQDM, string strZZM, string strGD, string strTGX, string strDTBL)
        {
            // Empty parts are dropped, so the ';' that ends each written point is no field; the
            // text must hold exactly three point fields.
            string[] strArr = strQDM.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (strArr.Length != 3)
                return false;

            if (!m_Pt1.BuildVectorPt(strArr[0]))
                return false;
            if (!m_Pt2.BuildVectorPt(strArr[1]))
                return false;
            if (!m_Pt3.BuildVectorPt(strArr[2]))
                return false;
            return base.BuildEntInfo(strQDM, strZZM, strGD, strTGX, strDTBL);
        }
        /// <summary>
        /// Only QDM is set here. The base sets HZXX, GD, TGX and DTBL and leaves ZZM as the caller
        /// passed it.
        /// </summary>
        public override bool BuildDataSetInfo(ref string strHZXX, ref string strQDM, ref string strZZM, 
                                              ref string strGD, ref string strTGX, ref string strDTBL)
        {
            string temGetStr1 = "";
            string temGetStr2 = "";
            string temGetStr3 = "";
            if (!m_Pt1.BuildDataSetInfo(ref temGetStr1))
                return false;
            if (!m_Pt2.BuildDataSetInfo(ref temGetStr2))
                return false;
            if (!m_Pt3.BuildDataSetInfo(ref temGetStr3))
                return false;

            StringBuilder temStrBuilder = new StringBuilder();
            temStrBuilder.Append(temGetStr1);
            temStrBuilder.Append(temGetStr2);
            temStrBuilder.Append(temGetStr3);
            strQDM = temStrBuilder.ToString();
            return base.BuildDataSetInfo(ref strHZXX, ref strQDM, ref strZZM, ref strGD, ref strTGX, ref strDTBL);
        }

        /// <summary>
        /// Example: with DTBL "A" and map entry A="5", the entry is removed and the three points
        /// are rebuilt without it. A="5" is then put back, so the caller's map ends with the same
        /// entries.
        /// </summary>
        public override bool ReBuildVectorInfo(Hashtable comParmsMap)
        {
            string strDTBL = this.DTBL;
            if (strDTBL.Length > 0)
            {
                bool bFind = false;
                string strTempValue = "";
                if (comParmsMap.Contains(strDTBL))
                {
                    strTempValue = (string)comParmsMap[strDTBL];
                    comParmsMap.Remove(strDTBL);
                    bFind = true;
                }
                // Failures are collected in bRes instead of returning, so the removed entry is
                // restored even when a point fails. The points after a failing one are skipped.
                bool bRes = m_Pt1.ReBuildVectorInfo(comParmsMap);
                if (bRes && !m_Pt2.ReBuildVectorInfo(comParmsMap))
                    bRes = false;
                if (bRes && !m_Pt3.ReBuildVectorInfo(comParmsMap))
                    bRes = false;

                if (bFind)
                {
                    comParmsMap[strDTBL] = strTempValue;
                }
                if (!bRes)
                    return false;
            }
            else
            {
                // With an empty DTBL the map is used as given.
                if (!m_Pt1.ReBuildVectorInfo(comParmsMap))
                    return false;
                if (!m_Pt2.ReBuildVectorInfo(comParmsMap))
                    return false;
                if (!m_Pt3.ReBuildVectorInfo(comParmsMap))
                    return false;
            }
            // The base runs last, after the entry is back, so it resolves GD and DTBL against the
            // full map.
            if (!base.ReBuildVectorInfo(comParmsMap))
                return false;
            return true;
        }

        private CPMVectorEntityInfo_Pt Pt1
        { get { return m_Pt1; } }
        private CPMVectorEntityInfo_Pt Pt2
        { get { return m_Pt2; } }
        private CPMVectorEntityInfo_Pt Pt3
        { get { return m_Pt3; } }
    }
}
