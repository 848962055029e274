/*
 * Holds only a static constructor that validates the license for this type on first use.
 */
using System.ComponentModel;
using LicenseKeys;

namespace LicenseValidation
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    internal static class LicenseGuard
    {
        static LicenseGuard()
        {
            LicenseManager.Validate(typeof(LicenseGuard));
        }
    }
}
