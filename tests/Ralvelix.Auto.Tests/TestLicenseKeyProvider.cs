// Exists only so that tests begin behind the licence check: the test project compiles the
// framework's sources with this provider in place of src/LicenseKeys/LicenseKeyProvider.cs.
// Nothing outside tests/ compiles or uses it.
using System;
using System.ComponentModel;

namespace LicenseKeys
{
    public class LicenseKeyProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            // Every context, type and instance gets a licence, so the check never fails here.
            return new TestLicense();
        }

        private class TestLicense : License
        {
            public override string LicenseKey
            {
                get { return "tests"; }
            }

            public override void Dispose()
            {
            }
        }
    }
}
