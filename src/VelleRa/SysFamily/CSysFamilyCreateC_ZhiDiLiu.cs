/*
 * Names and fills a family type from a component's B, H1 and H2 parameters. GetTypeName builds a
 * "width*height" label, and DoCreate_SimFamilyType copies the same values into the family
 * document's parameters.
 */
using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    class CSysFamilyCreateC_ZhiDiLiu:CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string strValue = "";
            string sH1 = "";
            string sH2 = "";
            parm_info.GetParmValue("B",ref strValue);
            parm_info.GetParmValue("H1", ref sH1);
            parm_info.GetParmValue("H2", ref sH2);
            // Height is the '+'-joined text of H2 then H1, passed through Common.Unit.Calc, while
            // B is used as read. For example, B=300, H1=500 and H2=200 give "300*" followed by the
            // result of Calc("200+500").
            return strValue + "*" + Common.Unit.Calc(sH2 + "+" + sH1).ToString();
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string strValue = "";
            string sH1 = "";
            string sH2 = "";
            parm_info.GetParmValue("B", ref strValue);
            parm_info.GetParmValue("H1", ref sH1);
            parm_info.GetParmValue("H2", ref sH2);
            SetFamilyParmValue(famliyDoc.FamilyManager, "宽度", strValue);
            SetFamilyParmValue(famliyDoc.FamilyManager, "高度", Common.Unit.Calc(sH2 + "+" + sH1).ToString());
            return false;
        }

      
    }
}
