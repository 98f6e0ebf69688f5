/*
 * Wraps one BouncyCastle X509Certificate in a single readonly field, so the wrapper cannot change
 * once built. The certificate can come from an existing BouncyCastle object, a .NET
 * X509Certificate2, a stream, a file path or PEM text. Subject, issuer, serial, encoding and
 * public key info are all read from that one field. Equality and hashing pass through to the
 * wrapped certificate, so two wrappers are equal exactly when their certificates are.
 */
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using System;
using System.IO;
using System.Linq;

internal sealed class CertificateWrapper : IEquatable<CertificateWrapper>
{
	private readonly X509Certificate certificate;

	internal CertificateWrapper(X509Certificate certificate)
	{
		this.certificate = certificate;
	}

	public CertificateWrapper(object source)
	{
		// Only X509Certificate2 is accepted; any other type, and null as well, fails the pattern
		// test and throws ArgumentException.
		if (!(source is System.Security.Cryptography.X509Certificates.X509Certificate2 x509Certificate))
		{
			throw new ArgumentException(ResourceStringDecoder.GetString(508451995));
		}
		System.Security.Cryptography.X509Certificates.X509Certificate item = x509Certificate;
		certificate = DotNetUtilities.FromX509Certificate(item);
	}

	internal CertificateWrapper(Stream stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508452622));
		}
		certificate = new X509CertificateParser().ReadCertificate(stream);
	}

	public CertificateWrapper(string path)
	{
		// The file is opened read-only with shared reads and is disposed in the finally block even
		// when parsing throws.
		FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
		try
		{
			certificate = new X509CertificateParser().ReadCertificate(fileStream);
		}
		finally
		{
			((IDisposable)fileStream).Dispose();
		}
	}

	public string GetSubjectName()
	{
		return certificate.SubjectDN.ToString();
	}

	public string GetCommonName()
	{
		// Returns the first CN value of the subject, or an empty string when the subject has no
		// CN.
		return (from value in certificate.SubjectDN.GetValueList(X509Name.CN).Cast<string>()
			select value).FirstOrDefault() ?? string.Empty;
	}

	public bool Equals(CertificateWrapper other)
	{
		// A null other gives false, so Equals(object) with a null or non-wrapper argument also
		// returns false.
		return other != null && ((object)certificate).Equals((object)other.certificate);
	}

	public override bool Equals(object obj)
	{
		return Equals(obj as CertificateWrapper);
	}

	public override int GetHashCode()
	{
		return ((object)certificate).GetHashCode();
	}

	public override string ToString()
	{
		return string.Format(ResourceStringDecoder.GetString(508452633), GetSubjectName(), certificate.IssuerDN.ToString(), certificate.SerialNumber.ToString());
	}

	public byte[] GetEncoded()
	{
		return certificate.GetEncoded();
	}

	internal X509Certificate GetBouncyCertificate()
	{
		return certificate;
	}

	internal SubjectPublicKeyInfo GetPublicKeyInfo()
	{
		return certificate.CertificateStructure.SubjectPublicKeyInfo;
	}

	public static CertificateWrapper FromPem(string pem)
	{
		StringReader stringReader = new StringReader(pem);
		try
		{
			// Only the first PEM object is read; an object that is not a certificate makes the
			// cast throw InvalidCastException.
			object pemObject = new PemReader(stringReader).ReadObject();
			return new CertificateWrapper((X509Certificate)pemObject);
		}
		finally
		{
			((IDisposable)stringReader).Dispose();
		}
	}
}
