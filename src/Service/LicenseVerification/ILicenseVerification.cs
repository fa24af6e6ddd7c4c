/*
 * Starts a license check with Verify and reports a boolean through the Result event.
 */
namespace Planet.Service.LicenseVerification
{
    using System;

    public interface ILicenseVerification
    {
        void Verify();

        event Action<bool> Result;
    }
}
