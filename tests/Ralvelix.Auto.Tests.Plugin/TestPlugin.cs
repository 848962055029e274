/*
 * Test doubles for the plugin contract. TestConnection fails on demand according to its name
 * prefix and keeps the configure it is given in a readable property. The remaining classes declare
 * no members and only implement their interfaces.
 */
using System;
using Ralvelix.Auto.Contract;

namespace Ralvelix.Auto.Tests.Plugin
{
    /// <summary>
    /// 测试用连接：名字以 Broken 开头的打不开，以 Stuck 开头的关不掉
    /// </summary>
    public class TestConnection : IConnectionContext, IConnectionContextExtensions
    {
        public TestConnection(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public ConnectionConfigure Configure { get; private set; }

        public void SetConnectionConfigure(ConnectionConfigure configure)
        {
            Configure = configure;
        }

        public void Open()
        {
            // StartsWith with a string argument uses a case-sensitive current-culture comparison,
            // so a name such as broken1 still opens.
            if (Name.StartsWith("Broken"))
                throw new InvalidOperationException("cannot open " + Name);
        }

        public bool Close()
        {
            // Returns false for a Stuck prefix, signalling that the close failed, and true
            // otherwise.
            return !Name.StartsWith("Stuck");
        }
    }

    public class TestDbContext : IDbContext
    {
    }

    public interface ITestDispatcher : IMessageDispatcher
    {
    }

    public class TestDispatcher : ITestDispatcher
    {
    }

    public class TestHandler : IMessageHandler
    {
    }

    public class TestComponent : IAutoRegister
    {
    }
}
