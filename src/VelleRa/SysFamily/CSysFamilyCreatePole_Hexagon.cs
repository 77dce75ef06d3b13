/*
 * Labels a hexagonal pole type by its single B value and writes that B into the family's B
 * parameter.
 */
using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    class CSysFamilyCreatePole_Hexagon:CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string value = "";
            parm_info.GetParmValue("B", ref value);
            // The label is only the Calc result of B, with no prefix or shape marker. For example,
            // B=400 gives the number Calc returns for "400".
            return Common.Unit.Calc(value).ToString();
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string value = "";
            parm_info.GetParmValue("B", ref value);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B", value);
            return false;
        }

       
    }
}
