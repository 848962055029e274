namespace Plugins.Composition
{
    /// <summary>
    /// PluginContainer 的基类
    /// </summary>
    internal abstract class PluginBase
    {
    }
}
