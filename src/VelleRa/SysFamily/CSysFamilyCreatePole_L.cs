/*
 * Handles an L-shaped section with two width parts and two height parts. It labels the type by the
 * computed totals and copies the four parts into same-named family parameters.
 */
using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    class CSysFamilyCreatePole_L:CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string sB1 = "";
            string sH1 = "";
            string sB2 = "";
            string sH2 = "";
            parm_info.GetParmValue("B1", ref sB1);
            parm_info.GetParmValue("H1", ref sH1);
            parm_info.GetParmValue("B2", ref sB2);
            parm_info.GetParmValue("H2", ref sH2);
            // Width and height are each two-term expressions. B1=200, B2=100, H1=300 and H2=200
            // produce the Calc inputs "200+100" and "300+200", whose results are joined by "*" in
            // the returned label.
            double dblB = Common.Unit.Calc(sB1 + "+" + sB2);
            return dblB.ToString() + "*" + Common.Unit.Calc(sH1 + "+" + sH2).ToString();
        }

        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string sB1 = "";
            string sH1 = "";
            string sB2 = "";
            string sH2 = "";
            parm_info.GetParmValue("B1", ref sB1);
            parm_info.GetParmValue("H1", ref sH1);
            parm_info.GetParmValue("B2", ref sB2);
            parm_info.GetParmValue("H2", ref sH2);
            // The family receives the four individual strings, not the totals used in the name.
            SetFamilyParmValue(famliyDoc.FamilyManager, "B1", sB1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H1", sH1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B2", sB2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H2", sH2);
            return false;
        }

       
    }
}
