// Stand-in for Spring.NET's application context interface (Spring.Core is not served here).
using Spring.Objects.Factory;

namespace Spring.Context
{
    public interface IApplicationContext : IObjectFactory
    {
    }
}
