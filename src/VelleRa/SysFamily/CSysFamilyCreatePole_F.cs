/*
 * Handles an F-shaped section described by three widths and four heights. Both methods read the
 * component parameters under the lowercase keys b1–b3 and h1–h4. GetTypeName sums each group
 * through Common.Unit.Calc into a "width*height" label. DoCreate_SimFamilyType writes the raw
 * values into family parameters with uppercase names.
 */
using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    class CSysFamilyCreatePole_F:CSysFamilyCreate_Base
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
            string sH4 = "";
            parm_info.GetParmValue("b1", ref sB1);
            parm_info.GetParmValue("b2", ref sB2);
            parm_info.GetParmValue("b3", ref sB3);
            parm_info.GetParmValue("h1", ref sH1);
            parm_info.GetParmValue("h2", ref sH2);
            parm_info.GetParmValue("h3", ref sH3);
            parm_info.GetParmValue("h4", ref sH4);
            // Four height terms go into the height expression, against three width terms. For
            // example, h1 to h4 of 100, 200, 300 and 400 produce the string "100+200+300+400" for
            // Calc.
            double dB = Common.Unit.Calc(sB1 + "+" + sB2 + "+" + sB3);
            return dB.ToString() + "*" + Common.Unit.Calc(sH1 + "+" + sH2 + "+" + sH3 + "+" + sH4).ToString();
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
            string sH4 = "";
            parm_info.GetParmValue("b1", ref sB1);
            parm_info.GetParmValue("h1", ref sH1);
            parm_info.GetParmValue("b2", ref sB2);
            parm_info.GetParmValue("h2", ref sH2);
            parm_info.GetParmValue("b3", ref sB3);
            parm_info.GetParmValue("h3", ref sH3);
            parm_info.GetParmValue("h4", ref sH4);
            // The lookup keys are lowercase, but the family parameters written are uppercase B1–B3
            // and H1–H4. Renaming either side must keep this mapping.
            SetFamilyParmValue(famliyDoc.FamilyManager, "B1", sB1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H1", sH1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B2", sB2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H2", sH2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B3", sB3);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H3", sH3);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H4", sH4);
            return false;
        }

      
    }
}
