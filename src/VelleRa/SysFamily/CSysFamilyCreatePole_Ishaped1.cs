/*
 * Handles an I-shaped section with three widths and three heights. GetTypeName labels the type
 * from B2 and the total of the heights. DoCreate_SimFamilyType copies all six raw values into
 * same-named family parameters.
 */
using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    class CSysFamilyCreatePole_Ishaped1:CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string sB2 = "";
            string sH1 = "";
            string sH2 = "";
            string sH3 = "";
            
            parm_info.GetParmValue("B2", ref sB2);
            parm_info.GetParmValue("H1", ref sH1);
            parm_info.GetParmValue("H2", ref sH2);
            parm_info.GetParmValue("H3", ref sH3);
            // Only B2 is used as the width in the label, and B1 and B3 are not read here. The
            // height expression joins all three heights, so H1=200, H2=600 and H3=200 become
            // "200+600+200".
            double dblB = Common.Unit.Calc(sB2);
            return dblB.ToString() + "*" + Common.Unit.Calc(sH1 + "+" + sH2 + "+" + sH3).ToString();
        }

        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string sB1 = "";
            string sH1 = "";
            string sB2 = "";
            string sH2 = "";
            string sB3 = "";
            string sH3 = "";
            parm_info.GetParmValue("B1", ref sB1);
            parm_info.GetParmValue("H1", ref sH1);
            parm_info.GetParmValue("B2", ref sB2);
            parm_info.GetParmValue("H2", ref sH2);
            parm_info.GetParmValue("B3", ref sB3);
            parm_info.GetParmValue("H3", ref sH3);
            // Unlike the label, the family receives B1 and B3 as well as B2, each as the raw
            // string read.
            SetFamilyParmValue(famliyDoc.FamilyManager, "B1", sB1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H1", sH1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B2", sB2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H2", sH2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B3", sB3);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H3", sH3);
            return false;
        }

      
    }
}
