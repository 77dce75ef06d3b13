/*
 * Labels a semicircular pole type as "B*H" from the raw values and writes B and H into the
 * same-named family parameters.
 */
using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    class CSysFamilyCreatePole_Semicircle:CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string strB = "";
            string strH = "";
            parm_info.GetParmValue("B", ref strB);
            parm_info.GetParmValue("H", ref strH);
            // No Calc step is applied, so the label reuses the stored text exactly. For example,
            // B=400 and H=200 yield "400*200".
            return strB + "*" + strH;
        }

        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string strB = "";
            string strH = "";
            parm_info.GetParmValue("B", ref strB);
            parm_info.GetParmValue("H", ref strH);
            // Both values go to the family as read. The method returns false on its only path.
            SetFamilyParmValue(famliyDoc.FamilyManager, "B", strB);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H", strH);
            return false;
        }

       
    }
}
