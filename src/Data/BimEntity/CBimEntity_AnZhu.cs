/*
 * Reads the pole values inherited from CBimEntity_Pole plus the outline polyline referenced under
 * eParmKeyRefence_DotJmPoly, and fails when either part is missing.
 */
using FenleVio.Common;

namespace FenleVio.Data.BimEntity
{
    /// <summary>
    /// 暗柱(矢量ID 20301): 按自身轮廓(世界坐标)单独建族, 族文件路径和族名由 CBimFamilyCreate_AnZhu 填入
    /// </summary>
    class CBimEntity_AnZhu : CBimEntity_Pole
    {
        protected CPmDbPLine m_ZhuPline;

        public CBimEntity_AnZhu()
        {
            // These are empty rather than null until another class fills them in.
            FamilyPath = "";
            FamilyName = "";
        }

        public CPmDbPLine ZhuPline
        {
            get { return m_ZhuPline; }
        }

        //生成的族文件(.rfa)路径
        public string FamilyPath { get; set; }

        public string FamilyName { get; set; }

        protected override bool ReadEntityInfo(CBimAccess_SimFloor_ParmMap parmMap)
        {
            return base.ReadEntityInfo(parmMap)
                && ReadPLine(parmMap, BimDetailParm.DetailParmKey.eParmKeyRefence_DotJmPoly, ref m_ZhuPline);
        }
    }
}
