/*
 * Handles a cross-shaped section with three width parts and three height parts. GetTypeName
 * collapses each group into one computed total for the type label. DoCreate_SimFamilyType copies
 * all six raw values one-to-one into same-named family parameters.
 */
using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    class CSysFamilyCreatePole_Cross:CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string sB1 = "";
            string sB2 = "";
            string sB3 = "";
            string sH1 = "";
            string sH2 = "";
            string sH3 = "";
            parm_info.GetParmValue("B1", ref sB1);
            parm_info.GetParmValue("B2", ref sB2);
            parm_info.GetParmValue("B3", ref sB3);
            parm_info.GetParmValue("H1", ref sH1);
            parm_info.GetParmValue("H2", ref sH2);
            parm_info.GetParmValue("H3", ref sH3);
            // Widths are joined as "B1+B2+B3" and passed to Common.Unit.Calc; for B1=100, B2=300
            // and B3=100 the expression is "100+300+100". The label is then "<width>*<height>", so
            // it reflects only the two Calc results, not the individual parts.
            double dB = Common.Unit.Calc(sB1 + "+" + sB2 + "+" + sB3);
            return dB.ToString() + "*" + Common.Unit.Calc(sH1 + "+" + sH2 + "+" + sH3).ToString();
        }

        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string sB1 = "";
            string sB2 = "";
            string sB3 = "";
            string sH1 = "";
            string sH2 = "";
            string sH3 = "";
            parm_info.GetParmValue("B1", ref sB1);
            parm_info.GetParmValue("H1", ref sH1);
            parm_info.GetParmValue("B2", ref sB2);
            parm_info.GetParmValue("H2", ref sH2);
            parm_info.GetParmValue("B3", ref sB3);
            parm_info.GetParmValue("H3", ref sH3);
            // Values are written as the raw strings read, not as the Calc results, so the family
            // receives each part separately.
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
