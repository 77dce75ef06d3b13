/*
 * Creates the Revit family files for one component type and records where each was written.
 * BuildAllFamily groups the type's families and picks a creator for each by its numeric vector id:
 * one id has a dedicated creator, ids below OwnVectorId are built from a system template chosen by
 * GetSysFamilyFilePath, and higher ids use a creator matching the family's kind. Output files go
 * to a temp folder under the system data path, named by BuildFamilyFilePath, and each result is
 * passed to CBIMDataInterface through SetVectorInfo. FindFamilyStyle separately looks up a loaded
 * family symbol by family name and, when given, type name.
 */
using System;
using FenleVio.Data;
using Autodesk.Revit.ApplicationServices;
using FenleVio.Common;
using FenleVio.Data.BimEntity;
using System.IO;
using Autodesk.Revit.DB;

namespace FenleVio.VelleRa
{
    class CBimFamilyFactory
    {
        /// <summary>
        /// Kind of family; BuildFamilyFilePath turns it into the file name prefix, and
        /// BuildAllFamily uses it to pick a creator for ids at or above OwnVectorId.
        /// </summary>
        public enum FamilyType
        {
            ePole = 0,              //柱
            eLiang = 1,             //梁
            eMC   = 2                //墙
        };
        protected Application m_rvtApp;
        protected string m_strDirFamilyPath;
        /// <summary>
        /// Ids at or above this value are built by the kind-specific creators instead of from a
        /// system template.
        /// </summary>
        public static int OwnVectorId
        {
            get { return 10000000; }
        }
        /// <summary>
        /// The data path comes from GetSysDataPath's out argument, which replaces the empty
        /// default; every template and output path is built under it.
        /// </summary>
        public CBimFamilyFactory(Application rvtApp)
        {
            m_rvtApp = rvtApp;
            m_strDirFamilyPath = "";
            Common.Unit. GetSysDataPath(out m_strDirFamilyPath);
        }

        /// <summary>
        /// Returns false as soon as one creator reports failure, leaving the remaining families of
        /// the group unbuilt. An exception from one family is logged through AddFamilyErrorInfo and
        /// the loop moves on. Types of kind BAN_BDONG build nothing and return true.
        /// </summary>
        public bool BuildAllFamily(CBimComTypeInfo simComTypeInfo)
        {
            var comType = (CComParmMacroDefine.ComType)simComTypeInfo.ComType;
            switch (comType)
            {
                case CComParmMacroDefine.ComType.BAN_BDONG:         //板不用创建族
                    return true;
                default:
                    break;
            }

            CBimFamilyGroup familyGroupArr = new CBimFamilyGroup(simComTypeInfo);
            var familyInfoArr = familyGroupArr.SimBimFamilyArr;
            foreach (var family in familyInfoArr)
            {
                int iVectorId = 0;
                // A VectorId that does not parse leaves 0, which falls into the system-template
                // branch below.
                int.TryParse(family.VectorId, out iVectorId);
                string sFamilyName = "";
                string sFamilyPath = "";
                try
                {
                    CBimFamilyCreate famCreateObj = null;
                    // This id is tested before the threshold and is given an empty output path, so
                    // SetVectorInfo later receives an empty name and path for it.
                    if (iVectorId == 20301)
                    {
                        famCreateObj = new CBimFamilyCreate_AnZhu(m_rvtApp, family, sFamilyPath, m_strDirFamilyPath);
                        if (famCreateObj.DoCreate() == false)
                            return false;
                    }
                    else if (iVectorId < OwnVectorId)
                    {
                        // Example: id 10205 of kind eLiang selects template Girder_10105.rft and
                        // output temp\Liang_10205.rfa.
                        string sTempFilePath = "";
                        sFamilyPath = GetSysFamilyFilePath(family.FamilyType, iVectorId, ref sFamilyName, ref sTempFilePath);
                        if (sFamilyPath == null)
                            continue;
                        // Any earlier file at the output path is deleted so the creator writes a
                        // fresh one.
                        File.Delete(sFamilyPath);
                        famCreateObj = new CBimFamilyCreate_Sys(m_rvtApp, family, sFamilyPath, m_strDirFamilyPath);
                        if (famCreateObj.DoCreate(sTempFilePath) == false)
                            return false;
                    }
                    else
                    {
                        sFamilyPath = BuildFamilyFilePath(family.FamilyType, iVectorId, ref sFamilyName);
                        File.Delete(sFamilyPath);

                        // eMC and any other kind fall through to the base creator.
                        if (family.FamilyType == CBimFamilyFactory.FamilyType.ePole)
                        {
                            //柱构件
                            famCreateObj = new CBimFamilyCreate_Pole(m_rvtApp, family, sFamilyPath, m_strDirFamilyPath);
                        }
                        else if (family.FamilyType == CBimFamilyFactory.FamilyType.eLiang)
                        {
                            famCreateObj = new CBimFamilyCreate_Liang(m_rvtApp, family, sFamilyPath, m_strDirFamilyPath);
                        }
                        else
                        {
                            famCreateObj = new CBimFamilyCreate(m_rvtApp, family, sFamilyPath, m_strDirFamilyPath);
                        }
                        if (famCreateObj.DoCreate() == false)
                            return false;
                    }
                    
                    //更新vector信息
                    CBIMDataInterface.Instance().SetVectorInfo(family.VectorId, sFamilyName, sFamilyPath);
                    // Reached only after a successful build; family.Dispose below runs after
                    // success and after a caught exception alike.
                    famCreateObj.Dispose();
                }
                catch (System.Exception ex)
                {
                    CBimErrorMsgOpr.Instance().AddFamilyErrorInfo(family, ex.Message);
                }
                family.Dispose();
            }

            return true;
        }

        public bool LoadFamily(Autodesk.Revit.DB.Document reviteDoc, string sFilePath)
        {
            // The result of Document.LoadFamily is not used and true is returned.
            reviteDoc.LoadFamily(sFilePath);
            return true;
        }
        /*
        //查找当前文档是否存在族类型。
        */
        public static Autodesk.Revit.DB.FamilySymbol FindFamilyStyle(Autodesk.Revit.DB.Document reviteDoc, string sFamilyName, CBimEntity bimEnt)
        {
            FamilySymbol rvtFamilyStyle = null;
            FilteredElementCollector collector = new FilteredElementCollector(reviteDoc);
            var elements = collector.OfClass(typeof(FamilySymbol)).ToElements();

            bool bHasFamilyType = false;
            // A type name must match only when bimEnt is given with a non-empty FamilyType;
            // otherwise the first symbol of the named family is returned.
            if (bimEnt!= null && bimEnt.FamilyType != null && bimEnt.FamilyType.Length > 0)
            {
                bHasFamilyType = true;
            }

            // Scans every FamilySymbol in the document in collector order and returns the first
            // match; null when none matches or the document has no symbols.
            foreach (var element in elements)
            {
                rvtFamilyStyle = element as FamilySymbol;
                string familyName = rvtFamilyStyle.Family.Name;
                if (sFamilyName == familyName)
                {
                    if (bHasFamilyType)
                    {
                        if (bimEnt.FamilyType != rvtFamilyStyle.Name)
                            continue;
                        return rvtFamilyStyle;
                    }
                    else
                    {
                        return rvtFamilyStyle;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Puts the template path into sTempFilePath and returns the output path, which is always
        /// built by BuildFamilyFilePath.
        /// </summary>
        protected string GetSysFamilyFilePath(FamilyType familyType, int
            iVectorId, ref string sFamilyName, ref string sTempFilePath)
        {
            // Templates are read from the sysFamily folder under the data path.
            const string cstrSysFamilyPath = "\\sysFamily";
            string familyFolder = m_strDirFamilyPath + cstrSysFamilyPath;

            // Ids are matched one by one. Most groups use a Girder_ or Pole_ template named with
            // the id itself, so 10401 gives Girder_10401.rft.
            switch (iVectorId)
            {
                    case 10101:
                    case 10102:
                    case 10103:
                    case 10104:
                    case 10105:
                    case 10106:
                    case 10107:
                    case 10108:
                    case 10109:
                    case 10110:
                    case 10111:
                    case 10401:
                    case 10402:
                    case 10403:
                    case 10404:
                    case 10405:
                    case 10406:
                    case 10407:
                    case 10408:
                    case 10409:
                    case 10410:
                    case 10411:
                    case 10601:
                    case 10602:
                    case 10603:
                    case 10604:
                    case 10605:
                    case 10606:
                    case 10607:
                    case 10608:
                    case 10609:
                    case 10610:
                    case 10611:
                    case 11101:
                    case 11102:
                    case 11103:
                    case 11104:
                    case 11105:
                    case 11106:
                    case 11107:
                    case 11108:
                    case 11109:
                    case 11110:
                    case 11111:
                    case 11201:
                        sTempFilePath = familyFolder + "\\Girder_" + iVectorId.ToString() + ".rft";
                        break;
                    case 10201:
                    case 10202:
                    case 10203:
                    case 10204:
                    case 10205:
                    case 10206:
                    case 10207:
                    case 10208:
                    case 10209:
                    case 10210:
                    case 10211:
                        // This group borrows the template 100 ids lower: 10205 uses
                        // Girder_10105.rft.
                        sTempFilePath = familyFolder + "\\Girder_" + (iVectorId - 100).ToString() + ".rft";
                        break;
                    case 10501:
                    case 10502:
                    case 10503:
                    case 10504:
                    case 10505:
                    case 10506:
                    case 10507:
                    case 10508:
                    case 10509:
                    case 10510:
                    case 10511:
                        // This group borrows the template 100 ids higher: 10505 uses
                        // Girder_10605.rft.
                        sTempFilePath = familyFolder + "\\Girder_" + (iVectorId + 100).ToString() + ".rft";
                        break;
                    case 20101:
                    case 20102:
                    case 20103:
                    case 20104:
                    case 20105:
                    case 20106:
                    case 20107:
                    case 20108:
                    case 20109:
                    case 20110:
                    case 20111:
                    case 20112:
                    case 20113:
                    case 20114:
                    case 20202:
                    case 20203:
                    case 20204:
                    case 20205:
                    case 20206:
                    case 20207:
                    case 20208:
                    case 20302:
                    case 20303:
                    case 20304:
                    case 20305:
                    case 20306:
                    case 20307:
                        sTempFilePath = familyFolder + "\\Pole_" + iVectorId.ToString() + ".rft";
                        break;
                    case 20201:
                    case 20401:
                        // Both ids share the Pole_20101 template.
                        sTempFilePath = familyFolder + "\\Pole_20101.rft";
                        break;
                    //单扇平开木门
                    case 60101:
                    case 60102:
                    case 60103:
                    case 60104:
                    case 60105:
                    case 60106:
                    case 60107:
                    case 60108:
                        // All eight ids in this group share one template file; the window group
                        // below does the same with its own file.
                        sTempFilePath = familyFolder + "\\单扇平开木门1.rft";
                        break;
                    //固定窗
                    case 60201:
                    case 60202:
                    case 60203:
                    case 60204:
                    case 60205:
                    case 60206:
                    case 60207:
                    case 60208:
                    case 60209:
                    case 60210:
                    case 60211:
                    case 60212:
                    case 60213:
                    case 60214:
                    sTempFilePath = familyFolder + "\\固定窗.rft";
                    break;
                 default:
                    // An unlisted id is logged as a missing system family. sTempFilePath is left
                    // as passed in, and the output path is still returned.
                    CBimErrorMsgOpr.Instance().AddFamilyErrorInfo(null, "系统族缺少:" + iVectorId.ToString());
                    break;
            }

            return BuildFamilyFilePath(familyType, iVectorId, ref sFamilyName);
        }

        //获取生成族的路径
        protected string BuildFamilyFilePath(FamilyType familyType, int iVectorId, ref string sFamilyName)
        {
            // Creates the temp folder if needed, so callers can delete and write files in it right
            // away.
            const string cstrTempPath = "temp";
            string tempFolder = m_strDirFamilyPath + "\\" + cstrTempPath;
            System.IO.Directory.CreateDirectory(tempFolder);

            string typeString = "";
            // ePole and eMC get their own prefix; eLiang and any other value get Liang.
            switch (familyType)
            {
                case CBimFamilyFactory.FamilyType.ePole:
                    typeString = "Pole";
                    break;
                case CBimFamilyFactory.FamilyType.eMC:
                    typeString = "MC";
                    break;
                default:
                    typeString = "Liang";
                    break;
            }
            // Example: ePole with id 20105 gives the name Pole_20105 and the file Pole_20105.rfa
            // in the data path's temp folder.
            sFamilyName = string.Format("{0}_{1:D}", typeString, iVectorId);
            return string.Format("{0}\\{1}_{2:D}.rfa", tempFolder, typeString, iVectorId);
        }
    }
}
