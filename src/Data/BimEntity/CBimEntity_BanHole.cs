/*
 * Reads a slab hole's outline from the same key as a slab outline and returns it as curves in
 * feet, for the slab that lists this hole's handle.
 */
using Autodesk.Revit.DB;
using FenleVio.Common;

namespace FenleVio.Data.BimEntity
{
    /// <summary>
    /// 板洞: 洞口轮廓(毫米); 加载时按楼层ID和句柄登记, 所在板的 HoleHandleArr 列出它的句柄
    /// </summary>
    class CBimEntity_BanHole : CBimEntity
    {
        protected CPmDbPLine m_HolePline;

        /// <summary>
        /// Builds a new curve array on every call.
        /// </summary>
        public CurveArray GetCurveArray_UnitFeet()
        {
            return m_HolePline.LineCurveArr_UnitFeet;
        }

        protected override bool ReadEntityInfo(CBimAccess_SimFloor_ParmMap parmMap)
        {
            return base.ReadEntityInfo(parmMap)
                && ReadPLine(parmMap, BimDetailParm.DetailParmKey.eParmKeyRefence_Line_m_plyArea, ref m_HolePline);
        }
    }
}
