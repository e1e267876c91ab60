/*
 * Marker attribute for classes; it carries no data and is not inherited.
 */
namespace GarreLix.UIControls
{
    [System.AttributeUsage(System.AttributeTargets.Class, Inherited = false)]
    public sealed class PropertyGridExpandAttribute : System.Attribute
    {
        public PropertyGridExpandAttribute()
        {
        }
    }
}
