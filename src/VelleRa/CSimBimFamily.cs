/*
 * Holds one vector ID, its family type and the components that share that ID. AddComponentInfo
 * appends components. GetEntityInfo reads the entity info of the first component only and lets it
 * stand for the whole group. Dispose drops the ID and the list.
 */
using System;
using System.Collections.Generic;

using FenleVio.Data;
using FenleVio.VectorGraphic;

namespace FenleVio.VelleRa
{
    /// <summary>
    /// 基于矢量ID的简易族类
    /// </summary>
    class CSimBimFamily :IDisposable
    {
        /// <summary>
        /// 字段：矢量ID
        /// </summary>
        protected String m_sVectorId;

        /// <summary>
        /// 族类型名
        /// </summary>
        protected CBimFamilyFactory.FamilyType m_familyType;

        /// <summary>
        /// 列表：统一矢量ID构件集合
        /// </summary>
        protected List<CBimComponentInfo> m_BimComponentInfoArr;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sVectorId">矢量ID</param>
        /// <param name="familyType">族类型</param>
        public CSimBimFamily(String sVectorId, CBimFamilyFactory.FamilyType familyType)
        {
            m_sVectorId = sVectorId;
            m_familyType = familyType;

            // The list starts empty, so GetEntityInfo returns null until a component is added.
            m_BimComponentInfoArr = new List<CBimComponentInfo>();
        }

        /// <summary>
        /// 资源释放操作
        /// </summary>
        public void Dispose()
        {
            // After Dispose, VectorId and ComponentInfoList return null, and AddComponentInfo and
            // GetEntityInfo throw on the null list. FamilyType keeps its value.
            m_sVectorId = null;
            m_BimComponentInfoArr = null;
        }

        /// <summary>
        /// 属性：相同ID值
        /// </summary>
        public String VectorId
        {
            get
            {
                return m_sVectorId;
            }
        }

        /// <summary>
        /// 属性：族类型
        /// </summary>
        public CBimFamilyFactory.FamilyType FamilyType
        {
            get
            {
                return m_familyType;
            }
        }

        /// <summary>
        /// 添加构件项
        /// </summary>
        /// <param name="componentInfo">构件对象</param>
        public void AddComponentInfo(CBimComponentInfo componentInfo)
        {
            // There is no duplicate check, so a component added twice appears twice.
            m_BimComponentInfoArr.Add(componentInfo);
        }

        /// <summary>
        /// 属性：矢量化构件列表
        /// </summary>
        public List<CBimComponentInfo> ComponentInfoList
        {
            get
            {
                // Returns the field itself, so changes made by callers change this family's
                // members.
                return m_BimComponentInfoArr;
            }
        }

        /// <summary>
        /// 函数：获取图元信息对象
        /// </summary>
        /// <returns>矢量图元信息对象</returns>
        public CPMVectorEntityInfo GetEntityInfo()
        {
            if(m_BimComponentInfoArr.Count <= 0)
            {
                return null;
            }
            // Only the first component is read, so later ones do not affect the result.
            CBimComponentInfo bimCmpInfo = m_BimComponentInfoArr[0];
            return bimCmpInfo.GetEntityInfo();
        }
    }
}
