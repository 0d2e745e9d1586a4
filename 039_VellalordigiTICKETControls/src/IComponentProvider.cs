/*
 * Factory that creates a component of type T, optionally with a named alternate style.
 */
namespace Vellalor.digiTICKET.Controls
{
    public interface IComponentProvider
    {
        T CreateComponent<T>();
        T CreateComponent<T>(string altStyleName);
    }
}
