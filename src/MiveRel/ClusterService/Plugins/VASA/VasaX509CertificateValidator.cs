/*
 * Accepts a certificate only when its chain builds with no status other than unknown or offline
 * revocation. Revocation is not checked, and any other chain error throws.
 */
using System;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
 
namespace MiveRel.ClusterService.Plugins.VASA
{
    public class VasaX509CertificateValidator : X509CertificateValidator
    {
        public override void Validate(X509Certificate2 certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException("certificate");

            X509Chain chain = new X509Chain();
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            chain.Build(certificate);

            const X509ChainStatusFlags tolerated = X509ChainStatusFlags.RevocationStatusUnknown |
                X509ChainStatusFlags.OfflineRevocation;
            // Masking out the tolerated bits lets a status of only OfflineRevocation pass, while
            // UntrustedRoot throws.
            if (chain.ChainStatus.Any(s => (s.Status & ~tolerated) != X509ChainStatusFlags.NoError))
            {
                throw new SecurityTokenValidationException("Certificate was not issued by a trusted issuer");
            }
        }
    }
}
