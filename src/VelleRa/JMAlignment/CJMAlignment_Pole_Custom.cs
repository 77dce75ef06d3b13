/*
 * Derives from the pole alignment class without changes, so it builds planes and dimensions the
 * same way.
 */
using System.Xml.Serialization;

using System.Windows.Forms;

using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;

using FenleVio.Common;

namespace FenleVio.VelleRa.JMAlignment
{
    class CJMAlignment_Pole_Custom : CJMAlignment_Pole
    {
    }
}
