/*
 * Thrown by MethodWrapper.Execute when no valid key has been checked.
 */
using System;

namespace DorteNor.Mirror.License
{
    public class NoLicenseException: Exception
    {
        public NoLicenseException() : base(Constants.MessageNoLicense)
        {
        }
    }
}
