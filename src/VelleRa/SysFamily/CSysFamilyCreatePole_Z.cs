/*
 * Writes a Z-shaped section's three heights and three widths into same-named family parameters. It
 * does not override GetTypeName, so the label comes from whatever CSysFamilyCreate_Base supplies.
 */
using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    class CSysFamilyCreatePole_Z:CSysFamilyCreate_Base
    {
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            // One variable is reused for all six reads, so each value must be written to the
            // family before the next GetParmValue call replaces it.
            string strValue = "";
            parm_info.GetParmValue("H1", ref strValue);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H1", strValue);
            parm_info.GetParmValue("H2", ref strValue);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H2", strValue);
            parm_info.GetParmValue("H3", ref strValue);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H3", strValue);
            parm_info.GetParmValue("B1", ref strValue);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B1", strValue);
            parm_info.GetParmValue("B2", ref strValue);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B2", strValue);
            parm_info.GetParmValue("B3", ref strValue);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B3", strValue);
            return false;
        }

      
    }
}
