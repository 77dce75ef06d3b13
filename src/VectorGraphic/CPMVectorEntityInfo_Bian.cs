/*
 * Base class for the edges of a junction face. Subclasses set the type tag in their constructors,
 * and BuildJMDataSetInfo switches on that tag. The three virtual methods return false, so an edge
 * type without overrides fails every read, write and rebuild.
 */
using System.Collections;

namespace FenleVio.VectorGraphic
{
    /// <summary>
    /// CPMVectorEntityInfo_Bian，边信息基类
    /// </summary>
    class CPMVectorEntityInfo_Bian
    {
        /// <summary>
        /// 边类型
        /// </summary>
        public enum EntityInfoBianType
        {
            /// <summary>
            /// Bian_Null, Bian_YuanHUan and Bian_ArcYX have no text tag in BuildJMDataSetInfo, so
            /// an edge with any of them makes writing fail.
            /// </summary>
            Bian_Null = 0,
            Bian_YuanHUan,
            Bian_Line,
            Bian_Clrcie,
            Bian_ArcYX,
            Bian_ArcDD,
            Bian_XHN
        }

        protected EntityInfoBianType m_BianType;

        public CPMVectorEntityInfo_Bian()
        {
            m_BianType = EntityInfoBianType.Bian_Null;
        }
        ~CPMVectorEntityInfo_Bian()
        { }

        public EntityInfoBianType BianType
        { get { return m_BianType; } }

        public virtual bool BuildBianInfo(string strBianInfo)
        { return false; }
        public virtual bool BuildDataSetInfo(ref string strBianInfo)
        { return false; }
        public virtual bool ReBuildVectorInfo(Hashtable comParmsMap)
        { return false; }
    }
}
