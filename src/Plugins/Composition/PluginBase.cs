namespace JSrvbBBWh42pf2SZYf
{
    /// <summary>
    /// PluginContainer 的基类
    /// </summary>
    internal abstract class PluginBase
    {
    }
}
