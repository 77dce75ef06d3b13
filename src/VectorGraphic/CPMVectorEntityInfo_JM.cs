/*
 * Describes a junction face as a list of edges. BuildJMEntInfo parses the list from the QDM column
 * and BuildJMDataSetInfo writes it back, both in the base class. Rebuilding goes through the edges
 * in order, and for each XHN edge it hides the DTBL entry from the parameter map, as
 * CPMVectorEntityInfo_CFT does for its points. The base then resolves GD and DTBL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace FenleVio.VectorGraphic
{
    class CPMVectorEntityInfo_JM : CPMVectorEntityInfo_SimEnt
    {
        protected List<CPMVectorEntityInfo_Bian> m_entityBianArr;

        public CPMVectorEntityInfo_JM()
        {
            m_entityBianArr = new List<CPMVectorEntityInfo_Bian>();
            m_EntityType = EntityType.Entity_JM;
        }
        ~CPMVectorEntityInfo_JM()
        {
            FreeData();
        }

        /// <summary>
        /// The base result is not checked, and the edges are appended to the current list, which is
        /// empty for a face created fresh for each table row.
        /// </summary>
        public override bool BuildEntInfo(string strQDM, string strZZM, string strGD, string strTGX, string strDTBL)
        {
            base.BuildEntInfo(strQDM, strZZM, strGD, strTGX, strDTBL);
            return BuildJMEntInfo(strQDM, ref m_entityBianArr);
        }
        public override bool BuildDataSetInfo(ref string strHZXX, ref string strQDM, ref string strZZM, 
                                              ref string strGD, ref string strTGX, ref string strDTBL)
        {
            if (!BuildJMDataSetInfo(m_entityBianArr, ref strQDM))
                return false;
            return base.BuildDataSetInfo(ref strHZXX, ref strQDM, ref strZZM, ref strGD, ref strTGX, ref strDTBL);
        }

        public override bool ReBuildVectorInfo(Hashtable comParmsMap)
        {
            int count = m_entityBianArr.Count;
            for (int i = 0; i < count; i++)
            {
                CPMVectorEntityInfo_Bian temEntityBian = m_entityBianArr[i];
                if (temEntityBian == null)
                    return false;

                // This is an exact type match, so only CPMVectorEntityInfo_XHNBian objects
                // themselves get the DTBL entry hidden. The entry is put back before any failure
                // is returned.
                if (temEntityBian.GetType() == typeof(CPMVectorEntityInfo_XHNBian))
                {
                    bool bFind = false;
                    string strTempValue = "";
                    if (comParmsMap.Contains(DTBL))
                    {
                        bFind = true;
                        strTempValue = (string)comParmsMap[DTBL];
                        comParmsMap.Remove(DTBL);
                    }
                    bool bRes = temEntityBian.ReBuildVectorInfo(comParmsMap);
                    if (bFind)
                    {
                        comParmsMap[DTBL] = strTempValue;
                    }
                    if (!bRes)
                        return false;
                }
                else if (!temEntityBian.ReBuildVectorInfo(comParmsMap))
                    return false;
            }

            if (!base.ReBuildVectorInfo(comParmsMap))
                return false;
            return true;
        }

        public List<CPMVectorEntityInfo_Bian> BianArr
        { get { return m_entityBianArr; } }

        protected void FreeData()
        {
            m_entityBianArr.Clear();
        }
    }
}
