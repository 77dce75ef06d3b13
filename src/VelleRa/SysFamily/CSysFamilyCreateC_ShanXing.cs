/*
 * Names the type R*D and writes R into 宽度 and D into 高度, so the first name part and the width come
 * from the same value.
 */
using Autodesk.Revit.DB;
using FenleVio.Common;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    internal class CSysFamilyCreateC_ShanXing:CSysFamilyCreate_Base
    {
        public override  string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;
            string R = "";
            string D = "";

            comParmInfo.GetParmValue("R", ref R);
            comParmInfo.GetParmValue("D", ref D);

            // With R "800" and D "300" the name part is "800*300"; swapping the two values gives a
            // different type name.
            return R + "*" + D;
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;
            string R = "";
            string D = "";

            comParmInfo.GetParmValue("R", ref R);
            comParmInfo.GetParmValue("D", ref D);
           

            SetFamilyParmValue(famliyDoc.FamilyManager, "宽度", R);
            SetFamilyParmValue(famliyDoc.FamilyManager, "高度", D);

            return false;
        }
    }
}
