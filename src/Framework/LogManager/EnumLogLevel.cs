/*
 * Log levels numbered in declaration order, from 0 for Debug to 4 for Fatal.
 */
namespace Ralvelix.Auto.Framework.LogManager
{
    /// <summary>
    /// 日志等级
    /// </summary>
    public enum EnumLogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }
}
