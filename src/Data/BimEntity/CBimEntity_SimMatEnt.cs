/*
 * Reads one material object referenced by an element: its type, the points of a path polyline held
 * in another object, and its section width, length and Y direction.
 */
using Autodesk.Revit.DB;
using FenleVio.Common;

namespace FenleVio.Data.BimEntity
{
    /// <summary>
    /// 模板材料(方木或钢管): 路径多段线的顶点, 截面宽度和长度(毫米), 截面Y方向
    /// </summary>
    class CBimEntity_SimMatEnt
    {
        public enum MaterialType
        {
            eFangMu = 1,//方木
            eGangGuan = 2,//钢管
        }

        protected MaterialType m_MatType;
        protected XYZ[] m_PtArr;
        protected double m_dWidth;
        protected double m_dLength;
        protected XYZ m_JMVerY;

        public MaterialType MatType
        {
            get { return m_MatType; }
        }

        public XYZ[] PtArr
        {
            get { return m_PtArr; }
        }

        public double Width
        {
            get { return m_dWidth; }
        }

        public double Length
        {
            get { return m_dLength; }
        }

        public XYZ JMVerY
        {
            get { return m_JMVerY; }
        }

        /// <summary>
        /// 读取本层对象 iObjId 的材料数据
        /// </summary>
        public bool ReadEntityInfo(CBimAccess_SimFloor_ParmMap parmMap, int iObjId)
        {
            int iMatType = 0;
            int iPathObjId = 0;
            CPmDbPLine pathPline = new CPmDbPLine();
            // The type and the path object id are read first, then that object's polyline; the
            // path needs at least two points.
            if (!parmMap.GetAsInteger(iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyInt_ComType, ref iMatType)
                || !parmMap.GetAsInteger(iObjId, (int)BimDetailParm.ExtendSolidParmKey.eSolid_Path, ref iPathObjId)
                || !pathPline.ReadPLine(parmMap, iPathObjId))
            {
                return false;
            }
            // As with the attachment type, the material type is cast without a range check.
            m_MatType = (MaterialType)iMatType;
            // Only the points are kept; the path's bulges are dropped. ToArray gives an array that
            // is independent of the polyline's list.
            m_PtArr = pathPline.PtArr.ToArray();
            // Width, length and section Y direction are all required, and they are read in this
            // order.
            return parmMap.GetAsFloat(iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyDouble_DotEntWidth, ref m_dWidth)
                && parmMap.GetAsFloat(iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyDouble_DotEntLength, ref m_dLength)
                && parmMap.GetAsXYZ(iObjId, (int)BimDetailParm.DetailParmKey.eParmKeyXYZ_OuterComVectorY, ref m_JMVerY);
        }
    }
}
