/*
 * Drives an import into a Revit document. The steps are clearing existing elements, building
 * levels and plan views from the floor list, creating grid lines, loading family files, and
 * creating components per type and floor. The caller supplies the floor ids and component type
 * codes to import, and Input_ComponentGJ uses them as filters. Input_FloorInfo fills m_LevelInfo
 * and attaches a Revit Level to each floor entry; Input_ComponentGJ reads those same entries, so
 * floors must be imported before components. DoCreateSimGJ picks a creator class from the
 * component type code, and failures go to the shared error log instead of stopping the import.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenleVio.Common;
using FenleVio.Data;
using FenleVio.Geo;

namespace FenleVio.Logic
{
    class CBimRevitInputOpr
    {
        protected Document m_ReviteDoc;
        protected UIApplication m_UiApp;
        protected CBimDraw_LevelInfo m_LevelInfo;
        /// <summary>
        /// Floor ids chosen for import; SearchSimLevelInfo skips any component whose FloorID is not
        /// listed here.
        /// </summary>
        private List<int> m_iFloorAry;
        /// <summary>
        /// Component type codes chosen for import; Input_ComponentGJ skips any type from the
        /// database that is not listed here.
        /// </summary>
        private List<int> m_iComtypeAry;
        public CBimRevitInputOpr(UIApplication uiApp, Document doc,List<int> iFloorAry,List<int> iComtypeAry)
        {
            m_LevelInfo = new CBimDraw_LevelInfo();
            m_ReviteDoc = doc;
            m_UiApp = uiApp;
            m_iFloorAry = iFloorAry;
            m_iComtypeAry = iComtypeAry;
        }
        /// <summary>
        /// Deletes every family instance, host object and grid in the document. Revit only allows
        /// deletion inside an open transaction, so the caller must hold one. Each collector is
        /// turned into a list with ToElements before any deletion, so the loops walk a fixed list
        /// while the document changes.
        /// </summary>
        public bool ClearBeforeEnt()
        {
             FilteredElementCollector collector = new FilteredElementCollector(m_ReviteDoc);            
            IList<Element> curFamily = collector.OfClass(typeof(Autodesk.Revit.DB.FamilyInstance)).ToElements();
            for (int i = 0; i < curFamily.Count; i++)
            {
                m_ReviteDoc.Delete(curFamily[i].Id);
            }

            FilteredElementCollector collector2 = new FilteredElementCollector(m_ReviteDoc);
            IList<Element> curWallArr = collector2.OfClass(typeof(Autodesk.Revit.DB.HostObject)).ToElements();
            for (int i = 0; i < curWallArr.Count; i++)
            {
                m_ReviteDoc.Delete(curWallArr[i].Id);
            }

            FilteredElementCollector collector3 = new FilteredElementCollector(m_ReviteDoc);
            IList<Element> curAxisArr = collector3.OfClass(typeof(Autodesk.Revit.DB.Grid)).ToElements();
            for (int i = 0; i < curAxisArr.Count; i++)
            {
                m_ReviteDoc.Delete(curAxisArr[i].Id);
            }

            return true;
        }

        /// <summary>
        /// Matches each floor entry to an existing level by name, or creates a level and a floor
        /// plan view when there is none. It then sets the level's elevation and stores the level on
        /// the entry. Levels that matched no entry are deleted at the end. Any exception is logged
        /// under eErr_ImportFloor, and the method still returns true.
        /// </summary>
        public  bool Input_FloorInfo(ref CProgressDlg_Control proDlg)
        {
            CProgressDlg_Control.CProgressInfo pInfo = new CProgressDlg_Control.CProgressInfo();
            pInfo.m_strMsgInfo = "正在导入楼层信息，请稍后...";
            proDlg.SetProgressInfo(pInfo);

            #region 构造楼层
            try
            {
                FilteredElementCollector collector = new FilteredElementCollector(m_ReviteDoc);
                //所有当前的标高
                IList<Element> curLevelEleTypes = collector.OfClass(typeof(Level)).ToElements();
                FilteredElementCollector collector2 = new FilteredElementCollector(m_ReviteDoc);
              IList<Element>  viewFamilyTypes =   collector2.OfClass(typeof(ViewFamilyType)).ToElements();
              // Stays -1 when the document has no floor plan view family type. The first FloorPlan
              // type found is then used for every view created below.
              ElementId elePlanView = new ElementId(-1);
              foreach (Element iter in viewFamilyTypes)
              {
                  ViewFamilyType pView = iter as ViewFamilyType;
                  if ( pView != null && pView.ViewFamily == ViewFamily.FloorPlan)
                  {
                      elePlanView = iter.Id;
                      break;
                  }
              }

                m_LevelInfo.Init();
                var floorCCInfoArr = m_LevelInfo.FloorCCInfoArr;
                for (int i = 0; i < floorCCInfoArr.Count; i++)
                {
                    var pFloorCCInfoItem = floorCCInfoArr[i];
                    Level pLevel = null;
                    // FindLevel removes a matched level from curLevelEleTypes. Because of this,
                    // the list that remains holds only unmatched levels, which are deleted after
                    // the loop.
                    if(!FindLevel(ref curLevelEleTypes, pFloorCCInfoItem, ref pLevel))
                    {
                        // A new level starts at elevation 0; its real elevation is written a few
                        // lines below, together with the elevation of matched levels.
                        pLevel = Level.Create(m_ReviteDoc,0);
                        pLevel.Name = m_LevelInfo.GetFloorLevelName(pFloorCCInfoItem);
                        ViewPlan.Create(m_ReviteDoc, elePlanView, pLevel.Id);
                    }

                    Parameter pParameter = pLevel.get_Parameter(BuiltInParameter.DATUM_ELEVATION_PARAM);
                    // SetValueString parses the text as a user-facing value in the document's
                    // display units, rather than as an internal feet value.
                    pParameter.SetValueString(pFloorCCInfoItem.LDMBG.ToString());
                    // Component creation later places instances on this level through the entry's
                    // FloorLevel.
                    pFloorCCInfoItem.FloorLevel = pLevel;
                }

                for (int j = 0; j < curLevelEleTypes.Count;j++)
                {
                    // Deleting the leftover levels comes after all entries have their levels, so a
                    // level is never deleted while still needed by an entry.
                    m_ReviteDoc.Delete(curLevelEleTypes[j].Id);
                }
            }
            catch (System.Exception ex)
            {
                CBimErrorMsgOpr.Instance().AddErrorInfo(CBimErrorMsgOpr.BimErrorMode.eErr_ImportFloor, "构造楼层错误:" + ex.Message);
            }

            #endregion
            return true;
        }
        
        /// <summary>
        /// Looks up a level whose name equals the floor's generated name and removes it from the
        /// list on a match, so a second entry with the same name finds nothing and gets a new
        /// level. Returns false when no name matches.
        /// </summary>
        protected bool FindLevel(ref IList<Element> levelEleTypes,CFloorCCInfo floorCCInfo,ref Level curLevel)
        {
            string strLevelName = m_LevelInfo.GetFloorLevelName(floorCCInfo);
            for (int i = 0; i < levelEleTypes.Count; i++)
            {
                Level pLevel = levelEleTypes[i] as Level;
                if (pLevel.Name == strLevelName)
                {
                    curLevel = pLevel;
                    levelEleTypes.RemoveAt(i);
                    return true;
                }
            }

            return false;            
        }

        /// <summary>
        /// Creates one grid per axis border and names it from AxisNameArr at the same index. It
        /// then sets bubble parameters on the grid's type, so every grid sharing that type shows
        /// them. Exceptions are logged under eErr_ImportAxis, and the method still returns true.
        /// </summary>
        public bool Input_AxisInfo(ref CProgressDlg_Control proDlg)
        {
            CProgressDlg_Control.CProgressInfo pInfo = new CProgressDlg_Control.CProgressInfo();
            pInfo.m_strMsgInfo = "正在导入轴网，请稍后...";
            proDlg.SetProgressInfo(pInfo);
            try
            {
                CBimAxis pAxis = new CBimAxis(1);
                List<CBimBorder> arrAxis = pAxis.AxisBorderArr;
                List<string> arrAxisName = pAxis.AxisNameArr;
                for (int i = 0; i < arrAxis.Count; i++)
                {
                    CBimBorder pBorder = arrAxis[i];
                    Curve pCurve = pBorder.GetCurve_UnitFeet();
                    Autodesk.Revit.DB.Grid evGrid = null;
                    if (null != pCurve)
                    {
                        // Only an exact Line takes the line overload; any other curve is passed to
                        // the arc overload.
                        if (pCurve.GetType() == typeof(Autodesk.Revit.DB.Line))
                        {
                            evGrid = Autodesk.Revit.DB.Grid.Create(m_ReviteDoc, pCurve as Autodesk.Revit.DB.Line);
                        }
                        else
                        {
                            evGrid = Autodesk.Revit.DB.Grid.Create(m_ReviteDoc, pCurve as Autodesk.Revit.DB.Arc);
                        }
                        evGrid.Name = arrAxisName[i];

                        Autodesk.Revit.DB.GridType pAxisType = m_ReviteDoc.GetElement(evGrid.GetTypeId()) as Autodesk.Revit.DB.GridType;
                        // Both grid ends get a bubble (value 1), and the in-elevation bubble
                        // location parameter is set to 0.
                        Parameter pBubbleEnd1 = pAxisType.get_Parameter(BuiltInParameter.GRID_BUBBLE_END_1);
                        if (pBubbleEnd1 != null)
                        {
                            pBubbleEnd1.Set(1);
                        }

                        Parameter pBubbleEnd2 = pAxisType.get_Parameter(BuiltInParameter.GRID_BUBBLE_END_2);
                        if (pBubbleEnd2 != null)
                        {
                            pBubbleEnd2.Set(1);
                        }

                        Parameter pBubbleInElev = pAxisType.get_Parameter(BuiltInParameter.DATUM_BUBBLE_LOCATION_IN_ELEV);
                        if (pBubbleInElev != null)
                        {
                            pBubbleInElev.Set(0);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                CBimErrorMsgOpr.Instance().AddErrorInfo(CBimErrorMsgOpr.BimErrorMode.eErr_ImportAxis, "构建轴网错误:" + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// Loads each family file path from the vector data into the document. Returns false only
        /// when the path list is null; the result of each load is not checked.
        /// </summary>
        public bool Input_Family(ref CProgressDlg_Control proDlg)
        {
            List<string> arrFamilyPath = CBIMDataInterface.Instance().GetAllVectorFamilyPath();
            if (arrFamilyPath == null)
            {
                return false;
            }

            for (int i = 0; i < arrFamilyPath.Count; i++)
            {
                m_ReviteDoc.LoadFamily(arrFamilyPath[i]);
            }
            return true;
        }

        /// <summary>
        /// Fills comtypeArr with the integer in column 0 of each row of the all-component-types
        /// query. The list is replaced even on failure, so the caller gets an empty list when the
        /// table cannot be opened.
        /// </summary>
        protected bool GetAllInputComponentGJ_ComType(ref List<int> comtypeArr)
        {
            comtypeArr = new List<int>();
            CSQLTableCtrl pTableCtrl = null;
            CBIMDataInterface.Instance().ConnectOpr.GetSQLTableCtrl(CBimComponentTableInfo.sql_AllComTypeInfo, ref pTableCtrl);
            if (pTableCtrl == null)
            {
                return false;
            }

            pTableCtrl.UpdateRecord();
            while (pTableCtrl.TableNextRow())
            {
                int iComtype = 0;
                pTableCtrl.GetAsInteger(0, ref iComtype);
                comtypeArr.Add(iComtype);
            }

            pTableCtrl.Dispose();
            return true;
        }

        #region 交互框名称和生成
        /// <summary>
        /// Appends to simLevelInfoArr every floor entry whose FloorId equals the component's
        /// FloorID. More than one entry can match, and the component is then created once per
        /// entry. Returns false when the floor was not chosen for import or no entry matches.
        /// </summary>
        protected bool SearchSimLevelInfo(CBimComponentInfo componentInfo, List<CFloorCCInfo> floorCCInfoArr, ref List<CFloorCCInfo> simLevelInfoArr)
        {
            if (-1 == m_iFloorAry.IndexOf(componentInfo.FloorID))
            {
                return false;
            }
            foreach (var pInfo in floorCCInfoArr)
            {
                if (componentInfo.FloorID == pInfo.FloorId)
                {
                    simLevelInfoArr.Add(pInfo);
                }
            }

            if (simLevelInfoArr.Count > 0)
            {
                return true;
            }
            return false;
        }

        //创建梁柱墙板
        public bool Input_ComponentGJ(ref CProgressDlg_Control proDlg)
        {
            CProgressDlg_Control.CProgressInfo pInfo = new CProgressDlg_Control.CProgressInfo();
            List<int> comtypeArr = null;
            if (!GetAllInputComponentGJ_ComType(ref comtypeArr)) //所有的构件类型
            {
                return false;
            }
            var floorCCInfoArr = m_LevelInfo.FloorCCInfoArr;
            foreach (int comtype in comtypeArr)//所有的构件类型
            {
                if (-1 == m_iComtypeAry.IndexOf(comtype))
                {
                    continue;
                }

                CBimComTypeInfo pComTypeInfo = CBIMDataInterface.Instance().GetBimComType(comtype);
                if (pComTypeInfo == null)
                {
                    continue;
                }
                pInfo.m_strMsgInfo = string.Format("正在创建{0:s}族，请稍后...", pComTypeInfo.GetComtypeName());
                proDlg.SetProgressInfo(pInfo);
                var arr = pComTypeInfo.ComponentInfoArr;

                foreach (var item in arr)//该类型的所有构件构件类型
                {
                    var simInfoArr = new List<CFloorCCInfo>();
                    if (SearchSimLevelInfo(item, floorCCInfoArr, ref simInfoArr))
                    {
                        foreach (var subItem in simInfoArr)
                        {
                            // FloorCC is divided by 10 for the message only; for example 30 shows
                            // as 3.
                            pInfo.m_strMsgInfo = string.Format("正在创建{0:s}层{1:s}构件，请稍后...", (subItem.FloorCC / 10).ToString(), pComTypeInfo.GetComtypeName());
                            proDlg.SetProgressInfo(pInfo);
                            DoCreateSimGJ(subItem, item);
                        }
                    }
                }
            }
            return true;
        }

        public bool ShowErrorLog()
        {
            Form_ErrorLog dlg_errorLog = new Form_ErrorLog();
            dlg_errorLog.ShowDialog();
            return true;
        }
        #endregion

        /// <summary>
        /// Picks the creator from the type code and returns its result. Returns false for an
        /// unknown code or after an exception, which is logged against the component.
        /// </summary>
        protected bool  DoCreateSimGJ(CFloorCCInfo simLevelInfo, CBimComponentInfo componentInfo)
        {
            try
            {
                CComParmMacroDefine.ComType alltype = (CComParmMacroDefine.ComType)componentInfo.ComType;
                // Integer division drops the last two digits to get the group code; for example
                // 1234 becomes 1200. The grouped checks come before the two exact-code checks for
                // the scaffold members.
                CComParmMacroDefine.ComType comtype = (CComParmMacroDefine.ComType)(componentInfo.ComType / 100 * 100);
                CBimCreateEnt_Base pGJ = null;
                if (CComParmMacroDefine.ComType.ZHU == comtype)
                {
                    pGJ = new CBimCreateEnt_Pole();
                }
                else if (CComParmMacroDefine.ComType.LIANG == comtype)
                {
                    pGJ = new CBimCreateEnt_Liang();
                }
                else if (CComParmMacroDefine.ComType.BAN == comtype)
                {
                    pGJ = new CBimCreateEnt_Ban();
                }
                else if (CComParmMacroDefine.ComType.QIANG == comtype)
                {
                    pGJ = new CBimCreateEnt_Wall();
                }
                else if (CComParmMacroDefine.ComType.MC == comtype)
                {
                    pGJ = new CBimCreateEnt_DoorWindow();
                }
                else if (CComParmMacroDefine.ComType.BIMSAFE_JSJ_HG == alltype)
                {
                    pGJ = new CBimCreateEnt_HengGan();
                }
                else if (CComParmMacroDefine.ComType.BIMSAFE_JSJ_LG == alltype)
                {
                    pGJ = new CBimCreateEnt_LiGan();
                }
                else
                {
                    return false;
                }
                return pGJ.DoCreateSimGj(m_ReviteDoc, simLevelInfo, componentInfo);
            }
            catch (System.Exception ex)
            {
                CBimErrorMsgOpr.Instance().AddComponentErrorInfo(componentInfo, ex.Message);
            }
            return false;
        }
    }
}
