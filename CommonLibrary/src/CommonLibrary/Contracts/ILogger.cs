/*
 * Debug logging; callers here pass composite format strings plus arguments.
 */
namespace Global.Contracts
{
    public interface ILogger
    {
        void Debug(string info, params object[] parameters);
    }
}
