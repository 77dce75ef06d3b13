using Autodesk.Revit.DB;
using FenleVio.Common;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    /// <summary>
    /// Fills a family type from three values, B, B1 and H, each copied into the family parameter
    /// with the same name. The type is named B*H.
    /// </summary>
    internal class CSysFamilyCreateLiang_SymT:CSysFamilyCreate_Base
    {
        public override  string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;


            string sB = "";
            string sH = "";


            comParmInfo.GetParmValue("B", ref sB);
            comParmInfo.GetParmValue("H", ref sH);

            // With B "600" and H "500" the name part is "600*500"; B1 affects the parameters but
            // not the name.
            return sB + "*" + sH;
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;
            string sB = "";
            string sB1 = "";
            string sH = "";

            comParmInfo.GetParmValue("B", ref sB);
            comParmInfo.GetParmValue("B1", ref sB1);
            comParmInfo.GetParmValue("H", ref sH);
            
            // There is no H1 here, so a family parameter H1, if one exists, keeps the value the
            // new type takes on creation.
            SetFamilyParmValue(famliyDoc.FamilyManager,"B", sB);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B1", sB1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H", sH);
            

            return false;

        }
    }
}
