/*
 * Labels a round pole type as "D=" plus its diameter text and writes that same D value into the
 * family parameter "b".
 */
using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    class CSysFamilyCreatePole_Circle:CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string str_value = "";
            parm_info.GetParmValue("D", ref str_value);
            return "D=" +str_value;
        }

        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string strValue = "";
            parm_info.GetParmValue("D", ref strValue);
            // The component's D goes into the lowercase family parameter "b", not into one named
            // D. The method returns false on its only path.
            SetFamilyParmValue(famliyDoc.FamilyManager, "b", strValue);
            return false;
        }

      
    }
}
