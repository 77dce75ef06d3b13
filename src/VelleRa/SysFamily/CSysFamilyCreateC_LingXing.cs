/*
 * Uses the single value H for both sides: the type name is H*H, and both 宽度 and 高度 are set from H.
 */
using Autodesk.Revit.DB;
using FenleVio.Common;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    internal class CSysFamilyCreateC_LingXing:CSysFamilyCreate_Base
    {
        public override  string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;

            string H = "";

            comParmInfo.GetParmValue("H", ref H);
            

            // H starts as an empty string, so if GetParmValue leaves it unchanged the name part is
            // just "*".
            return H + "*" + H;
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;

            string H = "";
            comParmInfo.GetParmValue("H", ref H);

            SetFamilyParmValue(famliyDoc.FamilyManager, "宽度", H);
            SetFamilyParmValue(famliyDoc.FamilyManager, "高度", H);

            return false;
        }
    }
}
