/*
 * A fixed lookup table of strings, read by integer offset through GetString. It holds log message
 * templates, log folder and logger names, configuration keys with their default values, and the
 * short codes and names of the MC formats and frame types. The keys are sparse and do not follow
 * the order of the entries, so a caller must pass an exact key. Several values are composite
 * format strings with {0}, {1} or {2} placeholders for string.Format.
 */
using System.Collections.Generic;

namespace ResourceStrings
{
    /// <summary>
    /// 受许可保护的类所用的字符串表，按偏移量读取
    /// </summary>
    internal static class StringResources
    {
        /// <summary>
        /// Built once, the first time the class is used. Keys must stay distinct: a repeated key
        /// makes the collection initializer throw, so the class fails to initialise
        /// (TypeInitializationException) and every later GetString call fails too. Only the short
        /// MC code "4" (key 3710) and "3E" (key 3742) sit with the defaults above; the MC groups
        /// below have no second entry for them.
        /// </summary>
        private static readonly Dictionary<int, string> Table = new Dictionary<int, string>
        {
            // 日志消息
            { 0, "开始加载连接。" },
            { 54, "开始加载消息分发器及模块插件。" },
            { 120, "ApplicationContext 初始化完成。" },
            { 186, "连接{0}已打开。" },
            { 286, "连接{0}打开失败。" },
            { 344, "找不到名为{0}的连接，请检查 SpringConfig.xml 中的连接配置。" },
            { 536, "开始打开所有连接。" },
            { 596, "所有连接已打开。" },
            { 670, "创建数据库上下文。" },
            { 732, "框架初始化开始。" },
            { 778, "框架初始化完成。" },
            { 840, "框架初始化失败。" },
            { 938, "日志{0}已配置。" },
            { 6224, "注册类型{0}为{1}。" },
            { 6288, "以键{0}和{1}注册{2}。" },

            // 日志目录及日志名
            { 890, "{0}Logs/" },
            { 910, "{0}Logs/{1}/" },
            { 992, "Default" },
            { 1014, "Framework" },
            { 1034, "Aspect" },

            // SpringConfig.xml 中的键及默认值
            { 2152, "Name" },
            { 2164, "PLCType" },
            { 2182, "ChannelNo" },
            { 2204, "LogLevel" },
            { 2224, "Debug" },
            { 2238, "LogPath" },
            { 2256, "RemoteIP" },
            { 2276, "RemotePort" },
            { 2300, "Protocol" },
            { 2320, "TCP" },
            { 2330, "ConnectionMode" },
            { 2362, "Active" },
            { 2378, "Timeout" },
            { 2396, "ConnectInterval" },
            { 2430, "PLCMapFile" },
            { 2454, "WorkflowFile" },
            { 2482, "BlockFlowMapFile" },
            { 2518, "EquipmentList" },
            { 3356, "HostName" },
            { 3376, "localhost" },
            { 3398, "HostPort" },
            { 3418, "Binding" },
            { 3436, "Contract" },
            { 3456, "EndpointConfigurationName" },
            { 3510, "ExtensionServicePath" },
            { 3554, "resource" },
            { 3574, "name" },
            { 3586, "PLC" },
            { 3596, "EncodeType" },
            { 3630, "ASCII" },
            { 3644, "SumCheck" },
            { 3664, "No" },
            { 3672, "Yes" },
            { 3682, "MCFormatType" },
            { 3710, "4" },
            { 3716, "MCFrameType" },
            { 3742, "3E" },
            { 3750, "WzoneScanIntervalInMsec" },
            { 3800, "BzoneScanIntervalInMsec" },
            { 3850, "COMName" },
            { 3868, "COM1" },
            { 3880, "BaudRate" },
            { 3900, "Parity" },
            { 3916, "None" },

            // MC 格式
            { 3928, "1" },
            { 3934, "Format1" },
            { 3940, "2" },
            { 3946, "Format2" },
            { 3954, "3" },
            { 3960, "Format3" },
            { 3970, "Format4" },
            { 3978, "5" },
            { 3984, "Format5" },

            // MC 帧类型
            { 3990, "1E" },
            { 3998, "Frame1E" },
            { 4006, "1C" },
            { 4014, "Frame1C" },
            { 4024, "2C" },
            { 4032, "Frame2C" },
            { 4044, "3C" },
            { 4052, "Frame3C" },
            { 4062, "Frame3E" },
            { 4074, "4E" },
            { 4082, "Frame4E" },

            { 4586, "_" }
        };

        /// <summary>
        /// Returns the stored string unformatted. For example, GetString(186) gives "连接{0}已打开。",
        /// and string.Format on that with "PLC01" gives "连接PLC01已打开。".
        /// </summary>
        public static string GetString(int offset)
        {
            // There is no fallback: an offset that is not a key throws KeyNotFoundException.
            return Table[offset];
        }
    }
}
