/*
 * Wraps a signature dictionary and exposes its entries as typed members. Text fields are read and
 * written as PDF strings, alongside a signing time, a sub-filter name mapped to
 * SignatureSubFilter, and a zero-filled contents placeholder. Create builds a new dictionary with
 * placeholder contents and byte range, and FromDictionary attaches the wrapper.
 * OpenByteRangeStream turns the byte-range pairs into a stream over the container's data.
 * ComputeDigest hashes that stream, and CreateSigner hands it to a certificate store built on
 * first use.
 */
using System;
using System.IO;
using System.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;

internal sealed partial class PdfSignature : ObjectBase
{
    /// <summary>
    /// Built on first use by GetCertificateStore and kept afterwards, so it reflects the contents
    /// and certificate entries as they were when LoadCertificateStore ran.
    /// </summary>
    private CertificateStore certificateStore;

    private PdfSignature(PdfDictionary dictionary)
    {
        // The dictionary is stored as the container before it is handed this wrapper through Z.
        cgc = dictionary;
        ((ObjectOwner)cgc).Z(this);
    }

    internal override ObjectOwner Container()
    {
        return cgc;
    }

    public string Reason()
    {
        // Returns null when the r9 entry is absent or is not a string; the matching setter removes
        // the entry for null rather than storing text.
        return (DictionaryAccess.C(NodeExtensions.ToKa(this), PdfName.r9, true, ObjectKind.String) as PdfString)?.ToString();
    }

    public void Reason(string value)
    {
        if (value == null)
        {
            NodeExtensions.ToKa(this).Remove(PdfName.r9);
            return;
        }
        NodeExtensions.ToKa(this)[PdfName.r9] = PdfString.FromText(value);
    }

    public CertificateStore GetCertificateStore()
    {
        if (certificateStore == null)
        {
            LoadCertificateStore();
        }
        return certificateStore;
    }

    public int ContentsLength()
    {
        // The z9 entry is cast straight to PdfString, without the null fallback the text getters
        // use.
        return ((PdfString)DictionaryAccess.C(NodeExtensions.ToKa(this), PdfName.z9, ObjectKind.String)).ByteLength();
    }

    public void ReserveContents(int length)
    {
        // Replaces the contents with length zero bytes, so 8192 gives an 8192-byte placeholder; an
        // already loaded certificateStore is not rebuilt.
        NodeExtensions.ToKa(this)[PdfName.z9] = PdfString.FromBytes(Enumerable.ToArray(Enumerable.Repeat<byte>(0, length)), default(PdfEncoding));
    }

    public DateTimeOffset? SigningTime()
    {
        if (!(DictionaryAccess.C(NodeExtensions.ToKa(this), PdfName.R0, true, ObjectKind.String) is PdfString text))
        {
            return null;
        }
        return text.ParseDate();
    }

    public void SigningTime(DateTimeOffset? value)
    {
        if (!value.HasValue)
        {
            NodeExtensions.ToKa(this).Remove(PdfName.R0);
            return;
        }
        NodeExtensions.ToKa(this)[PdfName.R0] = PdfString.FromDate(value.Value);
    }

    public SignatureSubFilter GetSubFilter()
    {
        // The uw entry is cast to PdfName, so it must be a name; any name not matched below maps
        // to Unknown.
        PdfName subFilter = (PdfName)DictionaryAccess.C(NodeExtensions.ToKa(this), PdfName.uw, ObjectKind.Name);
        if (subFilter.Equals(PdfName.LB))
        {
            return SignatureSubFilter.CAdES;
        }
        if (subFilter.Equals(PdfName.i))
        {
            return SignatureSubFilter.PKCS7;
        }
        if (subFilter.Equals(PdfName.w))
        {
            return SignatureSubFilter.PKCS7_SHA1;
        }
        if (subFilter.Equals(PdfName.f))
        {
            return SignatureSubFilter.PKCS1;
        }
        if (subFilter.Equals(PdfName.SB))
        {
            return SignatureSubFilter.RFC3161;
        }
        return SignatureSubFilter.Unknown;
    }

    public string ContactInfo()
    {
        return (DictionaryAccess.C(NodeExtensions.ToKa(this), PdfName.h0, true, ObjectKind.String) as PdfString)?.ToString();
    }

    public void ContactInfo(string value)
    {
        if (value == null)
        {
            NodeExtensions.ToKa(this).Remove(PdfName.h0);
            return;
        }
        NodeExtensions.ToKa(this)[PdfName.h0] = PdfString.FromText(value);
    }

    public System.Collections.Generic.IList<ICertificateInfo> GetCertificates()
    {
        // Reads from cgc directly rather than through ToKa(this), and returns null when the QR
        // entry is absent or is not an array.
        if (!(DictionaryAccess.C(cgc, PdfName.QR, true, ObjectKind.Array) is PdfArray certificates))
        {
            return null;
        }
        return aag.Z(certificates);
    }

    public string SignerName()
    {
        return (DictionaryAccess.C(NodeExtensions.ToKa(this), PdfName.T2, true, ObjectKind.String) as PdfString)?.ToString();
    }

    public void SignerName(string value)
    {
        if (value == null)
        {
            NodeExtensions.ToKa(this).Remove(PdfName.T2);
            return;
        }
        NodeExtensions.ToKa(this)[PdfName.T2] = PdfString.FromText(value);
    }

    public string Location()
    {
        return (DictionaryAccess.C(NodeExtensions.ToKa(this), PdfName.GR, true, ObjectKind.String) as PdfString)?.ToString();
    }

    public void Location(string value)
    {
        if (value == null)
        {
            NodeExtensions.ToKa(this).Remove(PdfName.GR);
            return;
        }
        NodeExtensions.ToKa(this)[PdfName.GR] = PdfString.FromText(value);
    }

    internal void LoadCertificateStore()
    {
        IX509Store store = null;
        // Only the PKCS1 sub-filter gets an X.509 store; for every other value, store stays null.
        if (GetSubFilter() == SignatureSubFilter.PKCS1)
        {
            PdfObject certificateEntry = DictionaryAccess.C(NodeExtensions.ToKa(this), PdfName.t9, ObjectKind.Array, ObjectKind.String);
            // The t9 entry may be an array, of which only element 0 is used, or a single string
            // holding the certificate bytes.
            PdfString certificateData = certificateEntry is PdfArray array ? (PdfString)ArrayAccess.C(array, 0, ObjectKind.String) : (PdfString)certificateEntry;
            // BouncyCastle's X509CertificateParser.ReadCertificates parses every certificate in
            // the bytes into the collection that backs the store.
            System.Collections.ICollection storeObjects = new X509CertificateParser().ReadCertificates(certificateData.ToBytes());
            store = X509StoreFactory.Create(ResourceStringDecoder.GetString(508163703), new X509CollectionStoreParameters(storeObjects));
        }
        // The contents bytes are read now, so later writes to z9 are not seen by the cached store.
        certificateStore = new CertificateStore(GetSubFilter(), ((PdfString)DictionaryAccess.C(NodeExtensions.ToKa(this), PdfName.z9, ObjectKind.String)).ToBytes(), store);
    }

    internal Stream OpenByteRangeStream()
    {
        // Without the container's ixm() source there is nothing to read, so an empty stream with
        // no ranges is returned.
        if (((ChangeTracker)Container()).yaFgZ().ixm() == null)
        {
            return new ByteRangeSource(new MemoryStream(Array.Empty<byte>()), 0L, Array.Empty<long>());
        }
        System.Collections.Generic.List<long> list = new System.Collections.Generic.List<long>();
        PdfArray byteRange = (PdfArray)DictionaryAccess.C(NodeExtensions.ToKa(this), PdfName.wh, ObjectKind.Array);
        // Elements are read in pairs (i-1, i). For example, [0, 100, 200, 50] yields 0, 100, 200,
        // 50, and an odd final element is skipped.
        for (int i = 1; i < byteRange.Count; i += 2)
        {
            list.Add((long)((PdfNumber)ArrayAccess.C(byteRange, i - 1, ObjectKind.Number)).Z());
            list.Add((long)((PdfNumber)ArrayAccess.C(byteRange, i, ObjectKind.Number)).Z());
        }
        return new ByteRangeSource(((ChangeTracker)Container()).yaFgZ().ixm().Z(), ((ChangeTracker)Container()).yaFgZ().ixm().iwq(), list.ToArray());
    }

    public byte[] ComputeDigest(HashAlgorithmKind algorithm)
    {
        // Each call opens a fresh byte-range stream, hashes it with the chosen algorithm and
        // passes the digest to FinishDigest.
        return DigestMapping.FinishDigest(DigestMapping.ComputeDigest(OpenByteRangeStream(), algorithm));
    }

    public SignatureDigest CreateSigner()
    {
        // The store receives CreateDigest as a callback that hashes the byte ranges for a given
        // algorithm.
        return new SignatureDigest(GetCertificateStore().Z(CreateDigest));
    }

    internal static PdfSignature FromDictionary(PdfDictionary dictionary)
    {
        return NodeExtensions.GetOrCreate<PdfSignature>((ObjectOwner)dictionary, () => new PdfSignature(dictionary));
    }

    internal static PdfSignature Create(SignatureSubFilter subFilter, int contentsLength)
    {
        PdfDictionary dictionary = PdfDictionary.kbu();
        dictionary.yaFgu();
        // Sets vT to z on a fresh dictionary; the uw names written below are the same ones
        // GetSubFilter maps back.
        dictionary[PdfName.vT] = PdfName.z;
        switch (subFilter)
        {
            case SignatureSubFilter.CAdES:
                dictionary[PdfName.uw] = PdfName.LB;
                break;
            case SignatureSubFilter.PKCS7:
                dictionary[PdfName.uw] = PdfName.i;
                break;
            case SignatureSubFilter.PKCS7_SHA1:
                dictionary[PdfName.uw] = PdfName.w;
                break;
            case SignatureSubFilter.PKCS1:
                dictionary[PdfName.uw] = PdfName.f;
                break;
            case SignatureSubFilter.RFC3161:
                // RFC3161 also sets IU to CB in addition to its uw name.
                dictionary[PdfName.IU] = PdfName.CB;
                dictionary[PdfName.uw] = PdfName.SB;
                // Sub-filter values other than these five write no uw entry.
                break;
        }
        dictionary[PdfName.z9] = PdfString.FromBytes(Enumerable.ToArray(Enumerable.Repeat<byte>(0, contentsLength)), default(PdfEncoding));
        // All four byte-range numbers start at 4294967295, which is uint.MaxValue.
        dictionary[PdfName.wh] = PdfArray.u<LiteralParser>(new LiteralParser[4]
        {
            LiteralParser.hml(4294967295.0),
            LiteralParser.hml(4294967295.0),
            LiteralParser.hml(4294967295.0),
            LiteralParser.hml(4294967295.0)
        });
        return FromDictionary(dictionary);
    }

    private IDigest CreateDigest(HashAlgorithmKind algorithm)
    {
        return DigestMapping.ComputeDigest(OpenByteRangeStream(), algorithm);
    }
}
