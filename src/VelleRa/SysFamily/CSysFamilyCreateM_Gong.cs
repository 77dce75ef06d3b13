/*
 * Builds a family type from B, H and H1. B goes to 宽度 as it stands, and the text H+H1 is passed to
 * Unit.Calc for the second part of the type name and for 高度.
 */
using Autodesk.Revit.DB;
using FenleVio.Common;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    internal class CSysFamilyCreateM_Gong : CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;


            string sB = "";
            string sH = "";
            string sH1 = "";

            comParmInfo.GetParmValue("B", ref sB);
            comParmInfo.GetParmValue("H", ref sH);
            comParmInfo.GetParmValue("H1", ref sH1);

            // With B "240", H "2100" and H1 "300", Unit.Calc receives "2100+300", and its result
            // follows "240*".
            return sB + "*" + Unit.Calc(sH + "+" + sH1);
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;
            string sB = "";
            string sH = "";
            string sH1 = "";

            comParmInfo.GetParmValue("B", ref sB);
            comParmInfo.GetParmValue("H", ref sH);
            comParmInfo.GetParmValue("H1", ref sH1);

            SetFamilyParmValue(famliyDoc.FamilyManager, "宽度", sB);
            // The same expression as in GetTypeName is rebuilt here, so the type name and the 高度
            // value stay in step.
            SetFamilyParmValue(famliyDoc.FamilyManager, "高度", Unit.Calc(sH + "+" + sH1).ToString());

            return false;
        }
    }
}
