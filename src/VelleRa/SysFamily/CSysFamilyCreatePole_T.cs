/*
 * Handles a T-shaped section. GetTypeName combines B1, B2 and B into one width, and H1 and H2 into
 * one height, through Common.Unit.Calc. DoCreate_SimFamilyType writes these five raw values into
 * same-named family parameters.
 */
using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    class CSysFamilyCreatePole_T:CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string sB1 = "";
            string sB2 = "";
            string sB = "";
            string sH1 = "";
            string sH2 = "";
            parm_info.GetParmValue("B1", ref sB1);
            parm_info.GetParmValue("B2", ref sB2);
            parm_info.GetParmValue("B", ref sB);
            parm_info.GetParmValue("H1", ref sH1);
            parm_info.GetParmValue("H2", ref sH2);
            // The width expression lists B last. With B1=100, B2=100 and B=200, the string
            // "100+100+200" goes to Calc. With H1=300 and H2=500, "300+500" goes to Calc. The two
            // results are joined with "*".
            double dB = Common.Unit.Calc(sB1 + "+" + sB2 + "+" + sB);
            return dB.ToString() + "*" + Common.Unit.Calc(sH1 + "+" + sH2).ToString();
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string sB = "";
            string sB1 = "";
            string sH1 = "";
            string sB2 = "";
            string sH2 = "";
            parm_info.GetParmValue("B", ref sB);
            parm_info.GetParmValue("B1", ref sB1);
            parm_info.GetParmValue("H1", ref sH1);
            parm_info.GetParmValue("B2", ref sB2);
            parm_info.GetParmValue("H2", ref sH2);
            // Each family parameter receives the raw string, not a total, so changing how the
            // label sums widths leaves the values written here unchanged.
            SetFamilyParmValue(famliyDoc.FamilyManager, "B", sB);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B1", sB1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H1", sH1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B2", sB2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H2", sH2);
            return false;
        }

       
    }
}
