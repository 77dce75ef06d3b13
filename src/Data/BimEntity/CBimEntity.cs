/*
 * Builds one imported element from a floor's detail parameters. CreateBimEntity picks a subclass
 * from the component type, sets the object id, handle and component info, and then calls the
 * virtual ReadEntityInfo. The base ReadEntityInfo reads the referenced material and attachment
 * objects, and every subclass override calls it first and then reads its own values, so any
 * missing required value fails the whole element. Slab holes that load successfully are also
 * registered with CCADHandle2ObjectOpr under their floor ID and handle.
 */
using System.Collections.Generic;
using FenleVio.Common;
using FenleVio.Logic;

namespace FenleVio.Data.BimEntity
{
    /// <summary>
    /// 构件的一个图元: 楼层构件表中的一行(objid, CAD句柄), 数值取自该层的详细参数。
    /// </summary>
    class CBimEntity
    {
        protected int m_iObjId;
        protected string m_sHandle;
        protected CBimComponentInfo m_ComponentInfo;
        //模板材料(方木,钢管)
        protected CBimEntity_SimMatEnt[] m_SimMatEntArr;
        //附件(扣件)
        protected CBimEntity_SimComponentEnt[] m_SimComponentEntArr;

        public CBimEntity()
        {
            m_SimMatEntArr = new CBimEntity_SimMatEnt[0];
            m_SimComponentEntArr = new CBimEntity_SimComponentEnt[0];
        }

        /// <summary>
        /// 族类型名称(系统族创建时设置), 空时取族的任一类型
        /// </summary>
        public string FamilyType { get; set; }

        public string Handle
        {
            get { return m_sHandle; }
        }

        public CBimComponentInfo ComponentInfo
        {
            get { return m_ComponentInfo; }
        }

        public CBimEntity_SimMatEnt[] SimMatEntArr
        {
            get { return m_SimMatEntArr; }
        }

        public CBimEntity_SimComponentEnt[] SimComponentEntArr
        {
            get { return m_SimComponentEntArr; }
        }

        /// <summary>
        /// 按构件类型创建图元并读取其参数; 类型不支持或数据不全时返回假。
        /// 板洞按楼层ID和句柄登记, 供所在的板开洞。
        /// </summary>
        public static bool CreateBimEntity(CBimConnectOpr connectOpr, CBimAccess_SimFloor_ParmMap parmMap, CBimComponentInfo componentInfo, string sHandle, int iObjId, ref CBimEntity bimEntity)
        {
            CComParmMacroDefine.ComType comType = (CComParmMacroDefine.ComType)componentInfo.ComType;
            // Integer division drops the last two digits to give the category; for example, a type
            // of 1234 gives 1200. Most branches test this category, while holes and the two
            // scaffold tube kinds test the exact type.
            CComParmMacroDefine.ComType category = (CComParmMacroDefine.ComType)(componentInfo.ComType / 100 * 100);
            CBimEntity newEntity = null;
            if (CComParmMacroDefine.ComType.ZHU == category)
            {
                //暗柱
                if ("20301" == componentInfo.GetVectorId())
                {
                    newEntity = new CBimEntity_AnZhu();
                }
                else
                {
                    newEntity = new CBimEntity_Pole();
                }
            }
            else if (CComParmMacroDefine.ComType.LIANG == category)
            {
                newEntity = new CBimEntity_Liang();
            }
            else if (CComParmMacroDefine.ComType.QIANG == category)
            {
                newEntity = new CBimEntity_Wall();
            }
            else if (CComParmMacroDefine.ComType.BAN_BDONG == comType)
            {
                // The exact hole type is tested before the slab category, so a hole type that lies
                // in that category's range is built as a hole, not a slab.
                newEntity = new CBimEntity_BanHole();
            }
            else if (CComParmMacroDefine.ComType.BAN == category)
            {
                newEntity = new CBimEntity_Ban();
            }
            else if (CComParmMacroDefine.ComType.MC == category)
            {
                newEntity = new CBimEntity_DoorWindow();
            }
            else if (CComParmMacroDefine.ComType.BIMSAFE_JSJ_HG == comType)
            {
                newEntity = new CBimEntity_HengGan();
            }
            else if (CComParmMacroDefine.ComType.BIMSAFE_JSJ_LG == comType)
            {
                newEntity = new CBimEntity_LiGan();
            }
            else
            {
                // Unsupported types return false and leave bimEntity as it was.
                return false;
            }

            // These fields must be set before reading, because every parameter lookup is keyed on
            // m_iObjId.
            newEntity.m_iObjId = iObjId;
            newEntity.m_sHandle = sHandle;
            newEntity.m_ComponentInfo = componentInfo;
            if (!newEntity.ReadEntityInfo(parmMap))
            {
                return false;
            }
            // Registration happens only after a successful read, so holes with incomplete data are
            // never registered.
            if (CComParmMacroDefine.ComType.BAN_BDONG == comType)
            {
                CCADHandle2ObjectOpr.Instance().AddBanHole_Entity(componentInfo.FloorID, sHandle, newEntity);
            }
            // bimEntity is assigned only on success.
            bimEntity = newEntity;
            return true;
        }

        /// <summary>
        /// 读取材料和附件数组(引用本层其它对象), 子类再读自己的数值
        /// </summary>
        protected virtual bool ReadEntityInfo(CBimAccess_SimFloor_ParmMap parmMap)
        {
            List<int> objIdArr = null;
            List<CBimEntity_SimMatEnt> simMatEntArr = new List<CBimEntity_SimMatEnt>();
            // GetAsIntegerArr always assigns a new list, even when nothing is found, so an element
            // without materials loops zero times and keeps an empty array. The same list variable
            // is reused for the attachment ids below.
            parmMap.GetAsIntegerArr(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyRefence_ZCLiang_GanArr, ref objIdArr);
            foreach (int iObjId in objIdArr)
            {
                CBimEntity_SimMatEnt simMatEnt = new CBimEntity_SimMatEnt();
                // One unreadable material object fails the whole element.
                if (!simMatEnt.ReadEntityInfo(parmMap, iObjId))
                {
                    return false;
                }
                simMatEntArr.Add(simMatEnt);
            }

            List<CBimEntity_SimComponentEnt> simComponentEntArr = new List<CBimEntity_SimComponentEnt>();
            parmMap.GetAsIntegerArr(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyRefence_ComponentInfoArr, ref objIdArr);
            foreach (int iObjId in objIdArr)
            {
                CBimEntity_SimComponentEnt simComponentEnt = new CBimEntity_SimComponentEnt();
                if (!simComponentEnt.ReadEntityInfo(parmMap, iObjId))
                {
                    return false;
                }
                simComponentEntArr.Add(simComponentEnt);
            }
            // The arrays are replaced only after every referenced object has been read.
            m_SimMatEntArr = simMatEntArr.ToArray();
            m_SimComponentEntArr = simComponentEntArr.ToArray();
            return true;
        }

        //读取本图元的多段线引用
        protected bool ReadPLine(CBimAccess_SimFloor_ParmMap parmMap, BimDetailParm.DetailParmKey key, ref CPmDbPLine pline)
        {
            // The key holds the object id of a polyline object on the same floor. The read fails
            // when that key is missing or when the polyline has fewer than two points.
            int iPLineObjId = 0;
            if (!parmMap.GetAsInteger(m_iObjId, (int)key, ref iPLineObjId))
            {
                return false;
            }
            pline = new CPmDbPLine();
            return pline.ReadPLine(parmMap, iPLineObjId);
        }

        public void Dispose()
        {
            // After this call, the material and attachment getters and ComponentInfo return null.
            m_SimMatEntArr = null;
            m_SimComponentEntArr = null;
            m_ComponentInfo = null;
        }
    }
}
