// Namespaces that some files import (`using Jalsarix.Data;`, ...) but take no type from.
namespace Jalsarix.Data
{
}

namespace Jalsarix.Utils
{
}

namespace Jalsarix.MyUtility
{
}

namespace Jalsarix.GlobalExpression
{
}
