/*
 * Handles an I-shaped section with three widths and five heights. GetTypeName builds a
 * "width*height" label. Its width is B2 alone, and its height is the Common.Unit.Calc result of
 * all five heights joined with '+'. DoCreate_SimFamilyType writes every raw width and height into
 * same-named family parameters.
 */
using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    class CSysFamilyCreatePole_Ishaped2:CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string sB2 = "";
            string sH1 = "";
            string sH2 = "";
            string sH3 = "";
            string sH4 = "";
            string sH5 = "";
            
            parm_info.GetParmValue("B2", ref sB2);
            parm_info.GetParmValue("H1", ref sH1);
            parm_info.GetParmValue("H2", ref sH2);
            parm_info.GetParmValue("H3", ref sH3);
            parm_info.GetParmValue("H4", ref sH4);
            parm_info.GetParmValue("H5", ref sH5);
            // B2 goes through Calc on its own, and B1 and B3 never affect the label. For H1 to H5
            // of 100, 50, 400, 50 and 100, the height string passed to Calc is
            // "100+50+400+50+100".
            double dblB = Common.Unit.Calc(sB2);
            return dblB.ToString() + "*" + Common.Unit.Calc(sH1 + "+" + sH2 + "+" + sH3+"+"+sH4+"+"+sH5).ToString();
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
            string sH5 = "";
            parm_info.GetParmValue("B1", ref sB1);
            parm_info.GetParmValue("H1", ref sH1);
            parm_info.GetParmValue("B2", ref sB2);
            parm_info.GetParmValue("H2", ref sH2);
            parm_info.GetParmValue("B3", ref sB3);
            parm_info.GetParmValue("H3", ref sH3);
            parm_info.GetParmValue("H4", ref sH4);
            parm_info.GetParmValue("H5", ref sH5);
            // All eight values are written as read, so the family receives B1 and B3 even though
            // the type name ignores them. The method returns false on its only path.
            SetFamilyParmValue(famliyDoc.FamilyManager, "B1", sB1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H1", sH1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B2", sB2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H2", sH2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B3", sB3);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H3", sH3);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H4", sH4);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H5", sH5);
            return false;
        }

      
    }
}
