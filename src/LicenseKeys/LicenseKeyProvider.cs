using System.ComponentModel;

namespace LicenseKeys
{
    /// <summary>
    /// 许可证提供者：即 .NET 自带的许可证文件检查（LicFileLicenseProvider），
    /// 没有有效的 .lic 文件时，受许可保护的类型在首次使用时抛出 LicenseException。
    /// </summary>
    public class LicenseKeyProvider : LicFileLicenseProvider
    {
    }
}
