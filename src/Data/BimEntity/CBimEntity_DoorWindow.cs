/*
 * Reads a door or window's insertion point, host wall handle and bottom elevation, all of which
 * are required.
 */
using Autodesk.Revit.DB;
using FenleVio.Common;

namespace FenleVio.Data.BimEntity
{
    /// <summary>
    /// 门窗: 插入点, 所在墙的句柄, 底标高(窗台高, 相对本层标高, 毫米)
    /// </summary>
    class CBimEntity_DoorWindow : CBimEntity
    {
        protected XYZ m_InterPt;
        protected string m_sWallHandle;
        protected double m_dBottomBG;

        public XYZ InterPt
        {
            get { return m_InterPt; }
        }

        public string GetWallHandle()
        {
            return m_sWallHandle;
        }

        public double GetBottomBG()
        {
            return m_dBottomBG;
        }

        protected override bool ReadEntityInfo(CBimAccess_SimFloor_ParmMap parmMap)
        {
            // The chain stops at the first missing value and fails the element. The bottom
            // elevation uses the StartBGSelf key, which also gives a pole's bottom elevation and a
            // beam's start elevation.
            return base.ReadEntityInfo(parmMap)
                && parmMap.GetAsXYZ(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyXYZ_BasePt, ref m_InterPt)
                && parmMap.GetAsString(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyCADRef_DwhEntWallHdlDwh, ref m_sWallHandle)
                && parmMap.GetAsFloat(m_iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyDouble_StartBGSelf, ref m_dBottomBG);
        }
    }
}
