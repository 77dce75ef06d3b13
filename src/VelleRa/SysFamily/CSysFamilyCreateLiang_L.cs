/*
 * Fills a family type from B, B1, H and H1. Each value is copied into the family parameter with
 * the same name, and the type is named B*H.
 */
using Autodesk.Revit.DB;
using FenleVio.Common;
using FenleVio.Data;

namespace FenleVio.VelleRa.SysFamily
{
    internal class CSysFamilyCreateLiang_L:CSysFamilyCreate_Base
    {
        public override  string GetTypeName(CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;
            
            
            string sB = "";
            string sH = "";


            comParmInfo.GetParmValue("B", ref sB);
            comParmInfo.GetParmValue("H", ref sH);

            // With B "200" and H "450" the name part is "200*450". B1 and H1 are not in the name,
            // so components that differ only there map to one type, and the base loop skips the
            // later ones.
            return sB + "*" + sH;
        }
        protected override bool DoCreate_SimFamilyType(Document famliyDoc, CBimComponentInfo bimComponetInfo)
        {
            CBimComParmInfo comParmInfo = bimComponetInfo.BimComParmInfo;
            string sB = "";
            string sB1 = "";
            string sH = "";
            string sH1 = "";

            comParmInfo.GetParmValue("B", ref sB);
            comParmInfo.GetParmValue("B1", ref sB1);
            comParmInfo.GetParmValue("H", ref sH);
            comParmInfo.GetParmValue("H1", ref sH1);

            SetFamilyParmValue(famliyDoc.FamilyManager, "B", sB);
            SetFamilyParmValue(famliyDoc.FamilyManager, "B1", sB1);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H", sH);
            SetFamilyParmValue(famliyDoc.FamilyManager, "H1", sH1);


            return false;
        }
    }
}
