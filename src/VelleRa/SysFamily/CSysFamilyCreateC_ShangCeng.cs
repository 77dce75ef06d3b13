/*
 * Builds a family type from B and three heights. B goes to 宽度 as it stands. The text H2+H1+H3 is
 * passed to Unit.Calc, and its result gives both the second part of the type name and the 高度
 * parameter.
 */
using Autodesk.Revit.DB;
using FenleVio.Common;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    internal class CSysFamilyCreateC_ShangCeng : CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;


            string sB = "";
            string sH1 = "";
            string sH2 = "";
            string sH3 = "";

            comParmInfo.GetParmValue("B", ref sB);
            comParmInfo.GetParmValue("H1", ref sH1);
            comParmInfo.GetParmValue("H2", ref sH2);
            comParmInfo.GetParmValue("H3", ref sH3);

            // With B "500", H1 "100", H2 "300" and H3 "50", Unit.Calc receives "300+100+50", and
            // its result follows "500*" in the name.
            return sB + "*" + Unit.Calc(sH2+"+"+sH1+"+"+sH3);
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;
            string sB = "";
            string sH1 = "";
            string sH2 = "";
            string sH3 = "";

            comParmInfo.GetParmValue("B", ref sB);
            comParmInfo.GetParmValue("H1", ref sH1);
            comParmInfo.GetParmValue("H2", ref sH2);
            comParmInfo.GetParmValue("H3", ref sH3);

            SetFamilyParmValue(famliyDoc.FamilyManager, "宽度", sB);
            // This is the same expression, built in the same order, as in GetTypeName, so the name
            // and the 高度 value come from one calculation.
            SetFamilyParmValue(famliyDoc.FamilyManager, "高度", Unit.Calc(sH2 + "+" + sH1 + "+" + sH3).ToString());

            return false;
        }
    }
}
