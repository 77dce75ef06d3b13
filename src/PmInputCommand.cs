/*
 * Runs as a Revit external command that turns a chosen .pbim file into Revit models. After asking
 * for the input file, a save location and the floors and component types, it builds families for
 * every component type. Then, for each chosen floor, it creates a project from a template, fills
 * it inside one transaction and saves it as a numbered .rvt in a folder named after the save path.
 * The saved floors are linked into the active document, which is saved as Main.rvt in the same
 * folder. The error log is shown and the data and error singletons are released at the end; every
 * path returns Succeeded.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using FenleVio.Common;
using FenleVio.Logic;
using FenleVio.VelleRa;
using System.Windows.Forms;
namespace FenleVio
{
    /// <summary>
    /// Manual transaction mode lets the command open and commit its own Transactions below.
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class PmInputCommand : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, 
            ref string message, ElementSet elements)
        {
            //选择导入文件
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = false;
            ofd.Title = "请选择要导入的蓝桥BIM文件";
            ofd.Filter = "蓝桥BIM文件(*.pbim)|*.pbim";
            // Cancelling a dialog returns Succeeded with nothing changed.
            if (ofd.ShowDialog() != DialogResult.OK)
                return Result.Succeeded;
            string sStrDbFileName = ofd.FileName;
            //选择族
            string sSysPath;
            // sSysPath is needed later for the project template path, so the command stops
            // quietly if it cannot be found.
            if (Unit.GetSysDataPath(out sSysPath) == false)
            {
                return Result.Succeeded;
            }

            //保存位置
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "请选择Revit文件保存位置";
            saveFileDialog.Filter = "Revit文件(*.rvt)|*.rvt";
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
                return Result.Succeeded;

            string sFileType = ".rvt";
            string sSaveFilePath = saveFileDialog.FileName;
            // Drops a trailing .rvt, in any letter case, to get the output folder: ...\Model.RVT
            // becomes ...\Model, and a name without that extension is used as it is.
            string sSaveFileFolder = sSaveFilePath.EndsWith(sFileType, StringComparison.OrdinalIgnoreCase)
                ? sSaveFilePath.Substring(0, sSaveFilePath.Length - sFileType.Length) : sSaveFilePath;
            System.IO.Directory.CreateDirectory(sSaveFileFolder);

            //导入数据  
            UIApplication uiapp = commandData.Application;
            Document currentDocDesignModel = uiapp.ActiveUIDocument.Document;

            CBimErrorMsgOpr.Instance().StartTime();
            CBimRevitInputOpr input = null;
            // The progress window and the floor document being built are closed on a failure too.
            CProgressDlg_Control progressDlg = null;
            Document newdoc = null;
            try
            {
                // The data interface is pointed at the chosen file before the floor and component
                // dialog is shown.
                CBIMDataInterface.Instance().SetDataBasePath(true, sStrDbFileName);
                Form_ChooseFloorComType dlg_comInfo = new Form_ChooseFloorComType();
                if (DialogResult.OK != dlg_comInfo.ShowDialog())
                {
                    // This cancel path releases both singletons itself and returns before the
                    // shared cleanup at the end of the method.
                    CBIMDataInterface.Release();
                    CBimErrorMsgOpr.Release();
                    return Result.Succeeded;
                }

                CProgressDlg_Control.CProgressInfo progressInfo = new CProgressDlg_Control.CProgressInfo();
                progressInfo.m_strMsgInfo = "正在生成，请稍后...";
                progressDlg = new CProgressDlg_Control();
                progressDlg.SetProgressInfo(progressInfo);
                //首先将所有构件类型初始化参数
                CBIMDataInterface.Instance().InitAllComponentInfo(dlg_comInfo.ComTypeArr);   
                //根据构件类型创建族，重复的族，不重新创建
                var comTypeInfoArr = CBIMDataInterface.Instance().ComTypeInfoArr;
                // ComTypeInfoArr was filled by InitAllComponentInfo just above, so families are
                // built once per type, before any floor document exists; the bool from
                // BuildAllFamily is not used.
                int iComTypeIndex = 0;
                CBimFamilyFactory factoryObj = new CBimFamilyFactory(uiapp.Application);
                for (iComTypeIndex = 0; iComTypeIndex < comTypeInfoArr.Count; iComTypeIndex++)
                {
                    factoryObj.BuildAllFamily(comTypeInfoArr[iComTypeIndex]);
                }

                System.Collections.Generic.List<string> rvtFilePathArr = new System.Collections.Generic.List<string>();
                // The same index now walks the chosen floors; each floor becomes its own document.
                for (iComTypeIndex = 0; iComTypeIndex < dlg_comInfo.FloorIdArr.Count; iComTypeIndex++)
                {
                    newdoc = uiapp.Application.NewProjectDocument(sSysPath + "\\Template\\DefaultCHSCHS.rte"); 
                    using (Transaction trans = new Transaction(newdoc, "revit"))
                    {
                        trans.Start();

                        //设置错误警告相关属性，避免由于警告而导致模型数据生成失败
                        FailureHandlingOptions fail_options = trans.GetFailureHandlingOptions();

                        // Each floor transaction gets a failures preprocessor, and failure
                        // messages are cleared after a rollback.
                        CPMFailuresPreProcessor failureProcessor = new CPMFailuresPreProcessor();
                        fail_options.SetClearAfterRollback(true);
                        fail_options.SetFailuresPreprocessor(failureProcessor);
                        trans.SetFailureHandlingOptions(fail_options);

                        System.Collections.Generic.List<int> curfloorIdArr = new System.Collections.Generic.List<int>();
                        curfloorIdArr.Add(dlg_comInfo.FloorIdArr[iComTypeIndex]);
                        // input is replaced for every floor, so after the loop it holds the last
                        // floor's object, which later shows the error log.
                        input = new CBimRevitInputOpr(uiapp, newdoc, curfloorIdArr, dlg_comInfo.ComTypeArr);
                        // All import steps run inside this one transaction, so the Commit below
                        // applies them together.
                        input.ClearBeforeEnt();
                        input.Input_FloorInfo(ref progressDlg);
                        //创建轴网
                        input.Input_AxisInfo(ref progressDlg);
                        //创建族之前，需要先把族文件打开一次
                        input.Input_Family(ref progressDlg);
                        //创建相关构件
                        input.Input_ComponentGJ(ref progressDlg);

                        trans.Commit();

                    }
                    // Names the file by floor position: the first chosen floor gives 0.rvt, saved
                    // in the output folder.
                    string sFileName = string.Format("{0:d}.{1:s}", iComTypeIndex, "rvt");
                    string sPath = string.Format("{0:s}\\{1:s}", sSaveFileFolder, sFileName);
                    // SaveAs is called without overwrite options, so any file left at that path is
                    // removed first.
                    System.IO.File.Delete(sPath);
                    newdoc.SaveAs(sPath);
                    newdoc.Close();
                    // Cleared so the catch block does not close a document that is already closed.
                    newdoc = null;
                    rvtFilePathArr.Add(sPath);
                }
                CCADHandle2ObjectOpr.Release();
                //然后创建主楼层的Revit文件
                using (Transaction trans = new Transaction(currentDocDesignModel, "revit"))
                {
                    //设置错误警告相关属性，避免由于警告而导致模型数据生成失败
                    trans.Start();
                    FailureHandlingOptions fail_options = trans.GetFailureHandlingOptions();
                    CPMFailuresPreProcessor failureProcessor = new CPMFailuresPreProcessor();
                    fail_options.SetFailuresPreprocessor(failureProcessor);
                    fail_options.SetClearAfterRollback(true);
                    trans.SetFailureHandlingOptions(fail_options);

                    // Each saved floor file gets a link type and one link instance in the active
                    // document; RevitLinkOptions(true) stores the link path as relative.
                    iComTypeIndex = 0;
                    for (; iComTypeIndex < rvtFilePathArr.Count; iComTypeIndex++)
                    {
                        ModelPath originalModelPath = ModelPathUtils.ConvertUserVisiblePathToModelPath(rvtFilePathArr[iComTypeIndex]);
                        RevitLinkOptions revitLinkOptions = new RevitLinkOptions(true);
                        RevitLinkLoadResult loadResult = RevitLinkType.Create(currentDocDesignModel, originalModelPath, revitLinkOptions);
                        RevitLinkInstance.Create(currentDocDesignModel, loadResult.ElementId);
                    }

                    trans.Commit();
                }

                // Main.rvt is saved in the same folder as the numbered floor files it links.
                currentDocDesignModel.SaveAs(sSaveFileFolder + "\\Main.rvt");

                progressDlg.CloseProcess();
            }
            catch (Exception ex)
            {
                // Any exception closes what is open and is reported. Execution then falls through
                // to the shared cleanup, and the command still returns Succeeded.
                if (newdoc != null)
                    newdoc.Close(false);
                if (progressDlg != null)
                    progressDlg.CloseProcess();
                TaskDialog.Show("error", "请检查是否中间文件有错误。" + ex.Message);
            }

            // Reached both after success and after the catch block.
            CBimErrorMsgOpr.Instance().EndTime();
            // input is still null if the failure came before the first floor or no floor was
            // chosen.
            if (input != null)
                input.ShowErrorLog();

            // The database is closed before its singleton is released.
            CBIMDataInterface.Instance().CloseDb();
            CBIMDataInterface.Release();
            CBimErrorMsgOpr.Release();
            return Result.Succeeded;
        }
    }
}
