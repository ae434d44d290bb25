// Stand-in for Spring.NET's object factory interface (Spring.Core is not served here).
namespace Spring.Objects.Factory
{
    public interface IObjectFactory
    {
        object GetObject(string name);
    }
}
