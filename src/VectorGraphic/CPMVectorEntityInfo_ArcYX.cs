/*
 * Declares an arc class with only an empty constructor; it holds no data and does not derive from
 * the edge base class.
 */
namespace FenleVio.VectorGraphic
{
    class CPMVectorEntityInfo_ArcYX
    {
        public CPMVectorEntityInfo_ArcYX()
        {
        }
    }
}
