/*
 * Keeps lookup tables that map a floor code and a handle string to an object created for that
 * pair, so later steps can find what an earlier step made for the same source handle.
 * CCADHandle2Object holds one dictionary keyed on both values. CCADHandle2ObjectOpr is a lazily
 * created shared instance that owns two separate tables, one for wall elements and one for slab
 * hole entities, so equal keys in the two never collide.
 */
using System.Collections.Generic;

namespace FenleVio.Logic
{
    class CCADHandle2Object
    {
        protected Dictionary<string, object> m_Handle2ElementMap;//Handle与Element对照表
        public CCADHandle2Object()
        {
            m_Handle2ElementMap = new Dictionary<string, object>();
        }

        public bool AddElement(int iFloorCC, string sHandle, object element)
        {
            // The key joins floor code and handle with an underscore; for example floor 3 and
            // handle "A1" give "3_A1".
            string strKey = string.Format("{0:d}_{1:s}", iFloorCC, sHandle);
            // The indexer overwrites any object already stored under the same key, so the last one
            // added wins.
            m_Handle2ElementMap[strKey] = element;
            return true;
        }

        public bool FindElement(int iFloorCC, string sHandle, out object element)
        {
            string strKey = string.Format("{0:d}_{1:s}", iFloorCC, sHandle);
            element = null;
            return m_Handle2ElementMap.TryGetValue(strKey,out element);
        }
    }

    class CCADHandle2ObjectOpr
    {
        protected static CCADHandle2ObjectOpr m_sInstance;  //静态成员变量
        protected CCADHandle2Object m_wallHandleEle;
        protected CCADHandle2Object m_banHoleHandleEle;
        protected CCADHandle2ObjectOpr()
        {
            m_wallHandleEle = new CCADHandle2Object();
            m_banHoleHandleEle = new CCADHandle2Object();
        }

        /// <summary>
        /// Creates the instance on first call. After Release, the next call starts with empty
        /// tables.
        /// </summary>
        public static CCADHandle2ObjectOpr Instance()
        {
            if (m_sInstance == null)
            {
                m_sInstance = new CCADHandle2ObjectOpr();
            }

            return m_sInstance;
        }

        public static void Release()
        {
            m_sInstance = null;
        }

        public bool AddWallElement(int iFloorCC, string sHandle, Autodesk.Revit.DB.Element element)
        {
            return m_wallHandleEle.AddElement(iFloorCC, sHandle,element);
        }

        /// <summary>
        /// Always returns true. The element is null when the key is missing or the stored object is
        /// not a Revit Element, so callers must test the element itself.
        /// </summary>
        public bool FindWallElement(int iFloorCC, string sHandle, out Autodesk.Revit.DB.Element element)
        {
            object pItemObj = null;
            m_wallHandleEle.FindElement(iFloorCC, sHandle, out pItemObj);
            element = pItemObj as Autodesk.Revit.DB.Element;
            return true;
        }

        public bool AddBanHole_Entity(int iFloorCC, string sHandle, object element)
        {
            return m_banHoleHandleEle.AddElement(iFloorCC, sHandle, element);
        }

        /// <summary>
        /// Always returns true, and element is null when nothing is stored under the key.
        /// </summary>
        public bool FindBanHole_Entity(int iFloorCC, string sHandle, out object element)
        {
             m_banHoleHandleEle.FindElement(iFloorCC, sHandle,out element);
             return true;
        }
    }
}
