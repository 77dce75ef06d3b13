/*
 * Labels a rectangular pole type as "B*H" and writes B and H into the family's B and H parameters.
 */
using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    class CSysFamilyCreatePole_Rect:CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string B = "";
            string H = "";
            parm_info.GetParmValue("B", ref B);
            parm_info.GetParmValue("H", ref H);
            // B and H are joined as read, without Common.Unit.Calc. So B=300 and H=600 give the
            // label "300*600", keeping whatever formatting the stored text has.
            return B + "*" + H;
        }

        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string B = "";
            string H = "";
            parm_info.GetParmValue("B", ref B);
            parm_info.GetParmValue("H", ref H);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B", B);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H", H);
            return false;
        }

    }
}
