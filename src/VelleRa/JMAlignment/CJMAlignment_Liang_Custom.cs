using Autodesk.Revit.DB;
using FenleVio.Common;

namespace FenleVio.VelleRa.JMAlignment
{
    //自定义梁族参照实体 (自定义梁族Line图元)
    class CJMAlignment_Liang_Custom
    {

    }
}
