/*
 * Sorts the components of one component type into families keyed by vector ID. The constructor
 * truncates the type code to its hundreds to choose the pole, beam or MC family type.
 * AddComponentInfo then puts each component into the CSimBimFamily with its vector ID, creating
 * one the first time an ID appears, with GetSimFamilyInfo doing the lookup. SimBimFamilyArr
 * exposes the result.
 */
using System;
using System.Collections.Generic;
using FenleVio.Data;
using FenleVio.Common;
using FenleVio.VectorGraphic;

namespace FenleVio.VelleRa
{
    /// <summary>
    /// 构件族文件类
    /// </summary>
    class CBimFamilyGroup
    {
        /// <summary>
        /// List数组：基于矢量ID的简易族类
        /// </summary>
        protected List<CSimBimFamily> m_SimBimFailyArr;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="simComTypeInfo">构件类对象</param>
        public CBimFamilyGroup(CBimComTypeInfo simComTypeInfo)
        {
            m_SimBimFailyArr = new List<CSimBimFamily>();
            Int32 nComType = simComTypeInfo.ComType;

            // Integer division truncates toward zero before the multiply, so 1234 becomes 1200 and
            // -150 becomes -100. The result is cast to the enum whether or not it names a member.
            CComParmMacroDefine.ComType famType = (CComParmMacroDefine.ComType)((nComType/100)*100);
            // A code outside ZHU, LIANG and MC adds nothing, leaving the list empty.
            if (CComParmMacroDefine.ComType.ZHU == famType)
            {
                AddComponentInfo(simComTypeInfo, CBimFamilyFactory.FamilyType.ePole);
            }
            else if (CComParmMacroDefine.ComType.LIANG == famType)
            {
                AddComponentInfo(simComTypeInfo, CBimFamilyFactory.FamilyType.eLiang);
            }
            else if (CComParmMacroDefine.ComType.MC == famType)
            {
                AddComponentInfo(simComTypeInfo, CBimFamilyFactory.FamilyType.eMC);
            }
        }

        /// <summary>
        /// 属性获取函数
        /// </summary>
        public List<CSimBimFamily> SimBimFamilyArr
        {
            get
            {
                // Returns the field itself, so callers see and can change the same list.
                return m_SimBimFailyArr;
            }
        }

        /// <summary>
        /// 函数：添加简易族对象
        /// </summary>
        /// <param name="comTypeInfo">构件类对象</param>
        /// <param name="familyType">族类型</param>
        protected void AddComponentInfo(CBimComTypeInfo comTypeInfo, CBimFamilyFactory.FamilyType familyType)
        {
            List<CBimComponentInfo> componentInfoArr = comTypeInfo.ComponentInfoArr;
            // Families keep the order in which their vector IDs first appear. Every component with
            // a given ID goes into the same family, and all families made in one call get the same
            // familyType.
            foreach (CBimComponentInfo componentObj in componentInfoArr)
            {
                String sVectorId = componentObj.GetVectorId();
                // Linear search for each component, so the cost grows with the number of
                // components times the number of distinct IDs.
                CSimBimFamily simFamObj = GetSimFamilyInfo(sVectorId);
                if (simFamObj == null)
                {
                    simFamObj = new CSimBimFamily(sVectorId, familyType);
                    m_SimBimFailyArr.Add(simFamObj);
                }
                simFamObj.AddComponentInfo(componentObj);
            }
        }

        /// <summary>
        /// 函数：获取简易族类对象
        /// </summary>
        /// <param name="sVectorId">矢量ID值</param>
        /// <returns>简易族类对象</returns>
        protected CSimBimFamily GetSimFamilyInfo(String sVectorId)
        {
            CSimBimFamily simFamObj = null;
            foreach (CSimBimFamily simFamObjInfo in m_SimBimFailyArr)
            {
                // String == compares ordinally and is case-sensitive, so "a1" and "A1" form
                // separate families, and two null IDs match each other.
                if (simFamObjInfo.VectorId == sVectorId)
                {
                    simFamObj = simFamObjInfo;
                    break;
                }
            }
            // null when no family has this ID yet.
            return simFamObj;
        }
    }
}
