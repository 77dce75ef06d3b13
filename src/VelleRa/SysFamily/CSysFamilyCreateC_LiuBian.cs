/*
 * Uses the single value B for both sides: the type name is B*B, and both 宽度 and 高度 are set from B.
 */
using Autodesk.Revit.DB;
using FenleVio.Common;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    internal class CSysFamilyCreateC_LiuBian : CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;
            string sB = "";
            comParmInfo.GetParmValue("B", ref sB);

            // With B "300" the name part is "300*300", and a component with ComName "KZ2" gets the
            // type "KZ2_300*300".
            return sB + "*" + sB;
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            string sB = "";
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;
            comParmInfo.GetParmValue("B", ref sB);

            SetFamilyParmValue(famliyDoc.FamilyManager, "宽度", sB);
            SetFamilyParmValue(famliyDoc.FamilyManager, "高度", sB);


            return false;
        }
    }
}
