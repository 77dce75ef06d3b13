/*
 * Reads one attachment object referenced by an element: its type, base point and two direction
 * vectors, all of which are required.
 */
using Autodesk.Revit.DB;
using FenleVio.Common;

namespace FenleVio.Data.BimEntity
{
    /// <summary>
    /// 附件(扣件): 基点(毫米), 所在杆件方向 VerZ 和Y方向 VerY, 按拉伸实体的参数存放
    /// </summary>
    class CBimEntity_SimComponentEnt
    {
        public enum ComponentMode
        {
            eFastener = 1,//扣件
        }

        protected ComponentMode m_ComponentType;
        protected XYZ m_PtBase;
        protected XYZ m_VerY;
        protected XYZ m_VerZ;

        public ComponentMode ComponentType
        {
            get { return m_ComponentType; }
        }

        public XYZ PtBase
        {
            get { return m_PtBase; }
        }

        public XYZ VerY
        {
            get { return m_VerY; }
        }

        public XYZ VerZ
        {
            get { return m_VerZ; }
        }

        /// <summary>
        /// 读取本层对象 iObjId 的附件数据
        /// </summary>
        public bool ReadEntityInfo(CBimAccess_SimFloor_ParmMap parmMap, int iObjId)
        {
            int iComponentType = 0;
            // Without a type, the attachment fails before any point is read.
            if (!parmMap.GetAsInteger(iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyInt_ComType, ref iComponentType))
            {
                return false;
            }
            // The integer is cast without a range check, so any value other than 1 gives an
            // unnamed ComponentMode.
            m_ComponentType = (ComponentMode)iComponentType;
            // VerZ comes from the extrusion direction key, and VerY from the same outer Y-vector
            // key that CBimEntity_SimMatEnt reads.
            return parmMap.GetAsXYZ(iObjId, (int)BimDetailParm.ExtendSolidParmKey.eSolid_BasePt, ref m_PtBase)
                && parmMap.GetAsXYZ(iObjId, (int)BimDetailParm.ExtendSolidParmKey.eSolid_ExtVer, ref m_VerZ)
                && parmMap.GetAsXYZ(iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyXYZ_OuterComVectorY, ref m_VerY);
        }
    }
}
