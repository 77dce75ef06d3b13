using Autodesk.Revit.DB;
using FenleVio.Common;

namespace FenleVio.VelleRa.JMAlignment
{
    //梁参线实体 (基于族文件OutLine图元)
    class CJMAlignment_Liang
    {

    }
}
