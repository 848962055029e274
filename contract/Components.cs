namespace Ralvelix.Auto.Contract
{
    /// <summary>
    /// 驱动插件提供的数据库上下文
    /// </summary>
    public interface IDbContext
    {
    }

    /// <summary>
    /// 消息分发器
    /// </summary>
    public interface IMessageDispatcher
    {
    }

    /// <summary>
    /// 模块中自动注册（按自身及其接口）的组件
    /// </summary>
    public interface IAutoRegister
    {
    }

    /// <summary>
    /// 消息处理器，按“模块名_类型名”注册
    /// </summary>
    public interface IMessageHandler
    {
    }

    /// <summary>
    /// 模块中的测试组件，按模块名注册
    /// </summary>
    public interface ITest
    {
    }
}

namespace Ralvelix.Auto.Contract.WCF
{
    /// <summary>
    /// 模块中自动注册的 WCF 契约
    /// </summary>
    public interface IWCFContractAutoRegister
    {
    }
}
