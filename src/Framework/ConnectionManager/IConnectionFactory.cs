/*
 * Internal factory contract that turns a connection configuration name into a built
 * IConnectionContext.
 */
using System;
using Ralvelix.Auto.Contract;

namespace Ralvelix.Auto.Framework.ConnectionManager
{
    /// <summary>
    /// 根据连接配置名创建连接
    /// </summary>
    internal interface IConnectionFactory
    {
        IConnectionContext BuildConnection(String name);
    }
}
