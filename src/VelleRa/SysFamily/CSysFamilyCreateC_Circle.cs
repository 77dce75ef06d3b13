/*
 * Builds a family type from the single D value: the type name repeats D as D*D, and both the 宽度
 * and 高度 family parameters receive D.
 */
using Autodesk.Revit.DB;
using FenleVio.Common;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    internal class CSysFamilyCreateC_Circle:CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;
            string sD = "";
            comParmInfo.GetParmValue("D", ref sD);

            // With D "500" the name part is "500*500"; the base class puts ComName and an
            // underscore in front.
            return sD + "*" + sD;
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            string sD = "";
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;
            comParmInfo.GetParmValue("D", ref sD);

            SetFamilyParmValue(famliyDoc.FamilyManager, "宽度", sD);
            SetFamilyParmValue(famliyDoc.FamilyManager, "高度", sD);


            return false;
        }
    }
}
