/*
 * Initialization runs first. The loop then reads CommonContexts.ApplicationContext, which is null
 * until assigned, and prints each connection that OpenAllConnectionContext returns.
 */
using System;
using Ralvelix.Auto.Contract;
using Ralvelix.Auto.Framework;

namespace Ralvelix.Auto.Example.Host
{
    /// <summary>
    /// 示例宿主：初始化框架，打开所有连接并打印其名字
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            new Startup().Initialization();
            foreach (IConnectionContext connection in CommonContexts.ApplicationContext.OpenAllConnectionContext())
            {
                Console.WriteLine("Opened {0}", connection.Name);
            }
        }
    }
}
