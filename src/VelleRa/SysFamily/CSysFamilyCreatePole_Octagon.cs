/*
 * Labels an octagonal pole type by its single B value and writes that B into the family's B
 * parameter.
 */
using Autodesk.Revit.DB;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    class CSysFamilyCreatePole_Octagon:CSysFamilyCreate_Base
    {
        public override string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo parm_info = bimComponetInfo.BimComParmInfo;
            string value = "";
            parm_info.GetParmValue("B", ref value);
            // The label has no prefix, only the number Calc returns for B, so within this shape
            // types are told apart by size alone.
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
