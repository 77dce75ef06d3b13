/*
 * Names the type B*H and copies B and H into family parameters named B and H, not 宽度 and 高度 as the
 * column classes do.
 */
using Autodesk.Revit.DB;
using FenleVio.Common;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    internal class CSysFamilyCreateLiang_Rect:CSysFamilyCreate_Base
    {
        public override  string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;
            
            
            string sB = "";
            string sH = "";


            comParmInfo.GetParmValue("B", ref sB);
            comParmInfo.GetParmValue("H", ref sH);

            // With B "200" and H "400" the name part is "200*400".
            return sB + "*" + sH;
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;
            string sB = "";
            string sH = "";

            comParmInfo.GetParmValue("B", ref sB);
            comParmInfo.GetParmValue("H", ref sH);

            // If the family has no parameter named B or H, that value is left unset, and no error
            // is raised.
            SetFamilyParmValue(famliyDoc.FamilyManager, "B", sB);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H", sH);

            return false;
        }
    }
}
