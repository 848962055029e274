/*
 * Execute has an empty body, so calling it has no effect.
 */
namespace Stubs
{
    /// <summary>
    /// 解析器构造函数中调用的空操作
    /// </summary>
    internal static class NoOpStub
    {
        public static void Execute()
        {
        }
    }
}
