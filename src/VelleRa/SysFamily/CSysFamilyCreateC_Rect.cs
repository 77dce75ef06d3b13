/*
 * Names the type B*H and writes B into 宽度 and H into 高度, so the name and the two parameters follow
 * the same two values.
 */
using Autodesk.Revit.DB;
using FenleVio.Common;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    internal class CSysFamilyCreateC_Rect : CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;


            string sB = "";
            string sH = "";


            comParmInfo.GetParmValue("B", ref sB);
            comParmInfo.GetParmValue("H", ref sH);

            // With B "400" and H "600" the name part is "400*600"; the order matters, because
            // "600*400" would create a different type.
            return sB + "*" + sH;
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;
            string sB = "";
            string sH = "";

            comParmInfo.GetParmValue("B", ref sB);
            comParmInfo.GetParmValue("H", ref sH);

            SetFamilyParmValue(famliyDoc.FamilyManager, "宽度", sB);
            SetFamilyParmValue(famliyDoc.FamilyManager, "高度", sH);

            return false;
        }
    }
}
