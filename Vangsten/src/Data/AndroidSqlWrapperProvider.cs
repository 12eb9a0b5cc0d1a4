/*
 * Opens a new SQLite wrapper per call on the named file in the environment's user path; the caller
 * disposes it.
 */
using Global.Contracts;
using Global.Data.Contracts;

namespace Vangsten.Data
{
    public class AndroidSqlWrapperProvider : ISqlWrapperProvider
    {
        public ISqLiteConnectionWrapper GetWrapper(IEnvironmentProvider environment, string dbName)
        {
            return new AndroidSqLiteConnectionWrapper(environment.UserPersonalPath(dbName));
        }
    }
}
