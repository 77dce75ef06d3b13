/*
 * Labels a trapezoidal pole type from B1 and H, and writes B, H and B1 into same-named family
 * parameters.
 */
using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    class CSysFamilyCreatePole_Trapezoid:CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string b = "";
            string h = "";
            parm_info.GetParmValue("B1", ref b);
            parm_info.GetParmValue("H", ref h);
            // The label's width is B1, not B. The two double results of Calc are joined with "*"
            // by string concatenation, which formats each number with its default ToString.
            double dbB=Common.Unit.Calc(b);
        
            return dbB + "*" + Common.Unit.Calc(h);
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string B = "";
            string H = "";
            string B1 = "";
            parm_info.GetParmValue("B", ref B);
            parm_info.GetParmValue("H", ref H);
            parm_info.GetParmValue("B1", ref B1);
            // B is written to the family even though the label never reads it.
            SetFamilyParmValue(famliyDoc.FamilyManager, "B", B);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H", H);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B1", B1);
            return false;
        }
    }
}
