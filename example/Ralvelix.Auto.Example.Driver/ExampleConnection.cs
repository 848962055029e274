/*
 * Open reads from the stored configure, so it depends on SetConnectionConfigure having run
 * earlier; Close does no work and always reports true.
 */
using System;
using Ralvelix.Auto.Contract;

namespace Ralvelix.Auto.Example.Driver
{
    /// <summary>
    /// 示例 PLC 连接：打开时打印框架交给它的名字和 RemoteIP，别的什么都不做
    /// </summary>
    public class ExampleConnection : IConnectionContext, IConnectionContextExtensions
    {
        private ConnectionConfigure configure;

        public ExampleConnection(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public void SetConnectionConfigure(ConnectionConfigure configure)
        {
            this.configure = configure;
        }

        public void Open()
        {
            // Needs SetConnectionConfigure called first and a RemoteIP key in Parameters;
            // otherwise configure is null, or the indexer throws KeyNotFoundException.
            Console.WriteLine("{0}: opening, RemoteIP {1}", Name, configure.Parameters["RemoteIP"]);
        }

        public bool Close()
        {
            return true;
        }
    }
}
