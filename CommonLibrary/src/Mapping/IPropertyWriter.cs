/*
 * Writes a value to a target under a property name.
 */
namespace Global.Mapper
{
    public interface IPropertyWriter
    {
        void SetValue(string name, object value);
    }
}
