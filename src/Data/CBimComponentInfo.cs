/*
 * Represents one component loaded from the database: its id, type and floor, a set of named
 * parameters and the entities attached to it. InitComponentInfo fills it in a fixed order. Base
 * parameters with per-component overrides come first, then the name from the caller's current row
 * and then the entities found through the floor map. Parameters decoded from the row's blob
 * follow, and last come extra parameters that depend on the vector id. GetEntityInfo later turns
 * the parameters into vector geometry by looking the vector id up through the shared
 * CBIMDataInterface.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenleVio.Data.BimEntity;
using FenleVio.VectorGraphic;
using FenleVio.Common;

namespace FenleVio.Data
{
    class CBimComponentInfo : IDisposable
    {
        //ID
        protected int m_iComId;
        //菜单类型 
        protected int m_iComType;
        //本层楼层ID
        protected int m_iFloorId;
        //构件名称 
        protected string m_sComName;
        //构件对应的实体列表 
        protected List<CBimEntity> m_BimEntityArr;
        //构件参数信息 
        protected CBimComParmInfo m_ComParmInfo;

        /** \brief获取构件ID
           *
           *\return 返回构件ID
          */
        public int ComId
        {
            get { return m_iComId; }
        }

        /** \brief获取构件类型
           *
           *\return 返回构件类型
          */
        public int ComType
        {
            get { return m_iComType; }
        }

        /** \brief获取本层楼层ID
           *
           *\return 返回本层楼层ID
          */
        public int FloorID
        {
            get { return m_iFloorId; }
        }

        /** \brief获取构件名称
           *
           *\return 返回构件名称
          */
        public string ComName
        {
            get { return m_sComName; }
        }

        /** \brief获取构件实体列表
           *
           *\return 返回构件实体列表
          */
        public List<CBimEntity> BimEntityArr
        {
            get { return m_BimEntityArr; }
        }

        /** \brief获取构件参数信息
           *
           *\return 返回构件参数信息
          */
        public CBimComParmInfo BimComParmInfo
        {
            get { return m_ComParmInfo; }
        }

        /** \brief在构件参数信息中获取参数值
           *\param  sParmName 指定要获取的参数名称
           *\param sValue[out] 传出参数名称对应的参数值
           *\return  返回假失败  返回真成功  若参数不存在, 将参数值设置为空
          */
        public bool GetParmValue(string sParmName, ref string sValue)
        {
            return m_ComParmInfo.GetParmValue(sParmName, ref sValue);
        }

        /** \brief   构造函数
         *\param iComID   构件ID
         *\param iComType 构件类型
         *\param iFloorId  所属楼层ID
         */
        public CBimComponentInfo(int iComID, int iComType, int iFloorId)
        {
            m_iComId = iComID;
            m_iComType = iComType;
            m_iFloorId = iFloorId;
            m_BimEntityArr = new List<CBimEntity>();
            m_ComParmInfo = new CBimComParmInfo();
        }

        /** \brief 释放当前对象所占资源
         * \return 无
         */
        public void Dispose()
        {
            // Disposes each entity; afterwards BimEntityArr is null and SetFamilyType throws.
            foreach (CBimEntity bimEntity in m_BimEntityArr)
            {
                bimEntity.Dispose();
            }
            m_BimEntityArr = null;
            m_ComParmInfo.Dispose();
        }

        /** \brief   获取当前构件的矢量图标识
         * \return 
         */
        public string GetVectorId()
        {
            // Returns "" when there is no parameter set, and otherwise whatever GetParmValue
            // leaves in the empty starting value.
            if (null == m_ComParmInfo)
            {
                return "";
            }
            string sVectorId = "";
            m_ComParmInfo.GetParmValue(CComParmMacroDefine.sVectorId, ref sVectorId);
            return sVectorId;
        }


        /** \brief   获取BIM构建对应的构件矢量信息
         * \return 
         */
        public CPMVectorEntityInfo GetEntityInfo()
        {
            // The vector id comes from the component's parameters; the result is null when the
            // shared lookup finds no vector info or when rebuilding with the parameter map fails.
            String sVectorId = GetVectorId();
            CBimGjVectorInfo.CBimSimGjVectorInfo gjVectorInfo = CBIMDataInterface.Instance().GetVectorInfo(sVectorId);
            if (null == gjVectorInfo)
            {
                return null;
            }
            // The whole parameter set is passed as a name-to-value map so the vector template is
            // rebuilt with this component's values.
            Hashtable parmMap = new Hashtable();
            m_ComParmInfo.GetComParmMap(ref parmMap);
            CPMVectorEntityInfo newVectorInfo = gjVectorInfo.VectorEntityInfo();
            if (!newVectorInfo.ReBuildVectorInfo(parmMap))
            {
                return null;
            }
            newVectorInfo.ReBuildVectorInfo(parmMap);
            return newVectorInfo;
        }


        //构件创建完成后的独有参数创建
        protected bool BuildSpecParm()
        {
            // Returns false only when there is no parameter set.
            if (null == m_ComParmInfo)
            {
                return false;
            }
            //在这里要创建构件创建完后暂时没有问题的参数
            String sVectorId = "";
            m_ComParmInfo.GetParmValue(CComParmMacroDefine.sVectorId, ref sVectorId);
            // Adds parameter B with value "200" only for components whose vector id is 10611,
            // 10511 or 11201; other components are left as they are.
            if ("10611" == sVectorId || "10511" == sVectorId || "11201" == sVectorId)
            {
                m_ComParmInfo.AddParmInfo("B", "200");
            }

            return true;
        }

        /** \brief   初始化Bim构件信息(Data库的读取操作都要连database一起使用)
         * \param connectOpr   数据库连接
         * \param sqlTableCtrl 当前构件所在的结果集
         */
        public bool InitComponentInfo(CBimConnectOpr connectOpr, CSQLTableCtrl sqlTableCtrl)
        {
            try
            {
                //从以下三个表里获取构件参数绑定值： comparms_base   comparms_comid   comparms
                List<int> parmTypeArr = new List<int>();
                //获取构件基础参数
                parmTypeArr.Add(CBimComParmTableInfo.SL_ParmType);

                // Only rows of type SL_ParmType are requested, so base-table rows of other types
                // are skipped.
                BuildComParm_DataGjInfo(connectOpr, parmTypeArr, ref m_ComParmInfo);

                // Read from the caller's current row, which is why the cursor must not be advanced
                // before this call.
                sqlTableCtrl.GetAsString(CBimComponentTableInfo.field_comname, ref m_sComName);

                //初始化构件句柄参数信息
                if (!InitComponentHandleInfo(connectOpr))
                {
                    // Entities load before the blob is read; if that step fails, the component is
                    // rejected and its blob parameters are never decoded.
                    return false;
                }

                //解译参数信息    //参跟挂接的图元参数值可能相同 
                byte[] pVectorParmBuf = null;
                long comVectorParmBufSize = 0;
                // A missing blob is not an error: the component keeps only its base parameters and
                // BuildSpecParm is not run.
                if (!sqlTableCtrl.GetAsBlob(CBimComponentTableInfo.field_vectorparm, ref pVectorParmBuf, ref comVectorParmBufSize))
                {//构件中可能不存在参数，这个时候获取为空，直接返回真
                    return true;
                }

                CBimDataSetInterface dataSetInterface = new CBimDataSetInterface();

                // Blob parameters are added after the base ones, and BuildSpecParm runs only when
                // decoding succeeds, so it sees the vector id from either source.
                if (dataSetInterface.BuildVectorParmDataSet(pVectorParmBuf, comVectorParmBufSize))
                {
                    int iCount = dataSetInterface.GetRowCount();
                    for (int iIndex = 0; iIndex < iCount; iIndex++)
                    {
                        string sParmName = dataSetInterface.GetAsString(CBimVectorParmTableInfo.field_parmname, iIndex);
                        string sParmValue = dataSetInterface.GetAsString(CBimVectorParmTableInfo.field_parmvalue, iIndex);
                        m_ComParmInfo.AddParmInfo(sParmName, sParmValue);
                    }
                    //每个构件创建完成后的独有参数创建
                    BuildSpecParm();
                }
            }
            catch (Exception e)
            {
                String sErrorInfo = string.Format(e.Message);

                // Any exception during loading ends here, and the caller then drops the component.
                return false;
            }    
            return true;
        }

        //初始化构件对应的BIMElement参数数据
        protected bool InitComponentHandleInfo(CBimConnectOpr connectOpr)
        {
            // The floor id goes into the query text by formatting, while the component id is bound
            // as a parameter below.
            String sSql = String.Format(CBim_SimFloorTableInfo.sql_SimComIdInfo, FloorID);
            //在sim_floor_parm_map导航表里查询相应的句柄 
            CSQLTableCtrl sqlTableCtrl = null;
            if (!connectOpr.GetSQLTableCtrl(sSql, ref sqlTableCtrl))
            {
                return false;
            }
            sqlTableCtrl.BindAsInterger(CBim_SimFloorTableInfo.field_comid, ComId);
        
            sqlTableCtrl.UpdateRecord();
            // One floor map accessor is shared by every entity created in this call.
            CBimAccess_SimFloor_ParmMap simFloorAccess = new CBimAccess_SimFloor_ParmMap(connectOpr, FloorID);

            while (sqlTableCtrl.TableNextRow())
            {
                int iObjId = 0;
                String sHandle = "";

                sqlTableCtrl.GetAsInteger(CBim_SimFloorTableInfo.field_objid, ref iObjId);
                sqlTableCtrl.GetAsString(CBim_SimFloorTableInfo.field_handle, ref sHandle);

                CBimEntity bimEntity = null;

                // Each row gives an object id and a handle; rows for which CreateBimEntity fails
                // are skipped, and zero rows still count as success.
                if (CBimEntity.CreateBimEntity(connectOpr, simFloorAccess, this, sHandle, iObjId, ref bimEntity))
                {
                    m_BimEntityArr.Add(bimEntity);
                }
            }           
            sqlTableCtrl.Dispose();
            return true;
        }

        //读取构件对应的参数信息
        //parmTypeArr ->参数类型用于验证当前表中的参数是否需要获取
        public bool BuildComParm_DataGjInfo(CBimConnectOpr connectOpr, List<int>parmTypeArr, ref CBimComParmInfo comParminfo)
        {
          
            //优先读取默认的构件属性   其中-1是指这个界面上所有构件都需要的属性，后面是特定构件的属性

            
            String sSql = "select t1.* , t1.parmvalue parmvalue_base , t1.invalidmsg invalidmsg_base , t2.parmvalue parmvalue_comid , t2.invalidmsg  invalidmsg_comid from " +
                          " ( select * from comparmsset_base where comparmsset_base.comtype in (-1 , {0:d} )  ) as  t1 " +
                            " left join " +
                             " ( select * from comparmsset_comid where comparmsset_comid.comid = {1:d}  ) as   t2 " +
                         " on ( t1.parmname = t2.parmname  and t1.subcomtype = t2.subcomtype ) ";
            // Base rows for type -1 and for this component's type are left-joined with this
            // component's overrides on parameter name and sub-type, so a parameter with no
            // override row still appears. Both values are integers inserted through {0:d} and
            // {1:d}.
            string sCurSql = string.Format(sSql, m_iComType, m_iComId);            
            CSQLTableCtrl sqlTableCtrl = null;
            if (!connectOpr.GetSQLTableCtrl(sCurSql, ref sqlTableCtrl))
            {
                return false;
            }
            sqlTableCtrl.UpdateRecord();
            //遍历结果集
            bool bParmTypeWanted = false;
            while (sqlTableCtrl.TableNextRow())
            {
                int parmType = 0;
                sqlTableCtrl.GetAsInteger(CBimComParmTableInfo.field_parmtype, ref parmType);
                // A row is kept only when its parameter type appears in parmTypeArr; an empty list
                // keeps nothing.
                bParmTypeWanted = false;
                for (int i = 0; i < parmTypeArr.Count; i++)
                {                   
                    if (parmType == parmTypeArr[i])
                    {
                        bParmTypeWanted = true;
                        break;
                    }                    
                }
                if (bParmTypeWanted)
                {
                    string sParmName = "";
                    string sParmValue = "";
                    sqlTableCtrl.GetAsString(CBimVectorParmTableInfo.field_parmname, ref sParmName);
                    sqlTableCtrl.GetAsString(CBimVectorParmTableInfo.field_parmvalue, ref sParmValue);
                    //因结果集里有英文名称冲突的字段，所以这边需要加入特殊处理
                    string sTempParmValue = "";
                    // The override wins unless it is empty or literally "Empty": base "300" with
                    // override "450" gives "450", and with "" or "Empty" gives "300". The check is
                    // case-sensitive, so "empty" is used as a value.
                    sqlTableCtrl.GetAsString("parmvalue_comid", ref sTempParmValue);
                    if (sTempParmValue.Length > 0 && "Empty" != sTempParmValue)
                    {
                        sParmValue = sTempParmValue;
                    }
                    
                    comParminfo.AddParmInfo(sParmName, sParmValue);
                }
            }
            sqlTableCtrl.Dispose();
            return true;
        }

        /// <summary>
        /// Sets the same family type on every entity of this component.
        /// </summary>
        public void SetFamilyType(string sFamilyType)
        {
            foreach (CBimEntity bimEntity in m_BimEntityArr)
            {
                bimEntity.FamilyType = sFamilyType;
            }
        }


        //end
    }
}
