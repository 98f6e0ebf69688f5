/*
 * Encrypts and decrypts PDF objects under a password, using a handler built either from an
 * existing encryption dictionary (FromDictionary) or as a new one (Create, then Initialize). The
 * handler holds the document ID, options, permissions and passwords. One of four nested engines,
 * chosen by revision and crypt filter method, reads these back through its owner reference to
 * derive keys, check passwords and write the O, U, P, R, V and filter entries. For reading, a
 * password check must succeed (TryAuthenticate, or Authenticate which SetObjectContext calls
 * lazily). Then SetObjectContext runs for each object before EncryptBytes or DecryptBytes, because
 * engines keep the file key and per-object key between calls.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;

/// <summary>
/// Standard password security handler that encrypts and decrypts the objects of a PDF document.
/// </summary>
internal sealed class StandardEncryption : CryptoHandlerBase
{
    /// <summary>
    /// Chosen in Initialize or FromDictionary; every crypto call goes through it, so it is null
    /// until one of those runs.
    /// </summary>
    private EncryptionEngineBase _security_engine;
    /// <summary>
    /// Mixed into file-key and user-hash derivation by the RC4 and AESV2 engines; set by Initialize
    /// or FromDictionary and must be non-null before those keys are computed.
    /// </summary>
    private byte[] _document_id;
    /// <summary>
    /// True after Initialize or after a password check returned nonzero; SetObjectContext uses it
    /// to decide whether to authenticate first.
    /// </summary>
    private bool _is_encrypted;
    /// <summary>
    /// Set only by FromDictionary; Authenticate reads it to raise the Changed event and to get the
    /// fallback password.
    /// </summary>
    private DocumentState _document_state;
    private string _user_password_string;
    private CipherSpec _algorithm_policy;
    private ColorSpaceFlag _permissions;
    private DecryptFlags _options;
    private string _owner_password_string;

    /// <summary>
    /// Defaults are the AES-128 spec, all three DecryptFlags parts encrypted and the seven listed
    /// ColorSpaceFlag bits granted; FromDictionary overwrites all of them.
    /// </summary>
    private StandardEncryption(PdfDictionary document_dictionary)
        : base(document_dictionary)
    {
        _algorithm_policy = CipherSpec.AES128;
        _options = DecryptFlags.Streams | DecryptFlags.EmbeddedFiles | DecryptFlags.Metadata;
        _permissions = ColorSpaceFlag.Print
                     | ColorSpaceFlag.Modify
                     | ColorSpaceFlag.Copy
                     | ColorSpaceFlag.Annotate
                     | ColorSpaceFlag.FillForms
                     | ColorSpaceFlag.ExtractForAccessibility
                     | ColorSpaceFlag.PrintHighQuality;
    }

    /// <summary>
    /// Gets or sets the user password.
    /// </summary>
    public string UserPassword
    {
        get
        {
            // Null maps to empty, so PadPassword and the IsNullOrEmpty checks in the AES-256
            // writer treat an unset password as empty.
            return _user_password_string ?? string.Empty;
        }
        set
        {
            // Each setter refuses changes while the entries report read-only; TryAuthenticate
            // assigns the backing fields directly and is not subject to this check.
            if (((ObjectBase)this).GetEntries().IsReadOnly)
            {
                throw ExceptionFactory.InvalidOperationNotFound();
            }
            _user_password_string = value;
        }
    }

    /// <summary>
    /// Gets or sets the cipher used for the document.
    /// </summary>
    public CipherSpec Method
    {
        get
        {
            return _algorithm_policy;
        }
        set
        {
            if (((ObjectBase)this).GetEntries().IsReadOnly)
            {
                throw ExceptionFactory.InvalidOperationNotFound();
            }
            // Only the four predefined specs are accepted, so the RC4 spec with another key length
            // that FromDictionary builds for revision 3 cannot be assigned through this setter.
            if (!value.Equals(CipherSpec.RC4_40) && !value.Equals(CipherSpec.RC4_128)
                && !value.Equals(CipherSpec.AES128) && !value.Equals(CipherSpec.AES256))
            {
                throw ExceptionFactory.InvalidOperationJoined(new object[]
                {
                    ResourceStringDecoder.GetString(508172735),
                    ResourceStringDecoder.GetString(508451285),
                    ResourceStringDecoder.GetString(508451234),
                    ResourceStringDecoder.GetString(508451248),
                    ResourceStringDecoder.GetString(508451262)
                });
            }
            _algorithm_policy = value;
        }
    }

    /// <summary>
    /// Gets or sets the permissions.
    /// </summary>
    public ColorSpaceFlag Permissions
    {
        get
        {
            return _permissions;
        }
        set
        {
            if (((ObjectBase)this).GetEntries().IsReadOnly)
            {
                throw ExceptionFactory.InvalidOperationNotFound();
            }
            _permissions = value;
        }
    }

    /// <summary>
    /// Gets or sets which parts of the document are encrypted.
    /// </summary>
    public DecryptFlags Options
    {
        get
        {
            return _options;
        }
        set
        {
            if (((ObjectBase)this).GetEntries().IsReadOnly)
            {
                throw ExceptionFactory.InvalidOperationNotFound();
            }
            _options = value;
        }
    }

    /// <summary>
    /// Gets or sets the owner password. Falls back to the user password when not set.
    /// </summary>
    public string OwnerPassword
    {
        get
        {
            // An unset owner password falls back to UserPassword, so the writers then derive O
            // from the user password.
            return _owner_password_string ?? UserPassword;
        }
        set
        {
            if (((ObjectBase)this).GetEntries().IsReadOnly)
            {
                throw ExceptionFactory.InvalidOperationNotFound();
            }
            _owner_password_string = value;
        }
    }

    /// <summary>
    /// Bit 1 of the engine result stores the password as the owner password, bit 2 as the user
    /// password. Zero stores neither.
    /// </summary>
    internal bool TryAuthenticate(string password)
    {
        // The engines here return 0, 1 or 2, never both bits, so one successful call stores only
        // one password; e.g. an owner match returns 1 and fills _owner_password_string while
        // _user_password_string keeps its old value.
        int result = _security_engine.ValidatePassword(password);

        if ((result & 1) != 0)
        {
            _owner_password_string = password;
        }
        if ((result & 2) != 0)
        {
            _user_password_string = password;
        }

        // A failed attempt also clears the encrypted state, so the next SetObjectContext will try
        // Authenticate again.
        _is_encrypted = result != 0;

        return _is_encrypted;
    }

    /// <summary>
    /// Tries in order: return at once if already authenticated, raise Changed and recheck because
    /// subscribers can authenticate, then use the document state's display name as the password;
    /// throws DocumentException if all fail.
    /// </summary>
    internal override void Authenticate()
    {
        if (_is_encrypted)
        {
            return;
        }
        _document_state.RaiseChanged(new ChangeArgs(this));
        if (_is_encrypted)
        {
            return;
        }
        if (!TryAuthenticate(_document_state.GetDisplayName()))
        {
            throw new DocumentException();
        }
    }

    /// <summary>
    /// Authenticates lazily, then lets the engine derive its per-object key; it must precede
    /// EncryptBytes or DecryptBytes for each object, since the RC4 and AESV2 engines key from the
    /// last object set.
    /// </summary>
    internal override void SetObjectContext(ObjectId id)
    {
        if (!_is_encrypted)
        {
            Authenticate();
        }
        _security_engine.SetObjectContext(id);
    }

    /// <summary>
    /// Uses whatever object context the engine last received; nothing here checks that
    /// SetObjectContext ran for this object.
    /// </summary>
    internal override byte[] EncryptBytes(byte[] data)
    {
        return _security_engine.EncryptData(data);
    }

    internal override byte[] DecryptBytes(byte[] data)
    {
        return _security_engine.DecryptData(data);
    }

    /// <summary>
    /// Sets up a new document: unlocks the dictionary, picks the engine from Method, lets it write
    /// its entries and marks the handler encrypted; the finally relocks the dictionary even when
    /// WriteEntries throws.
    /// </summary>
    internal void Initialize(byte[] document_id)
    {
        try
        {
            ((ChangeTracker)NodeExtensions.ToKa(this)).SetLocked(false);
            _document_id = document_id;

            // RC4_128 takes the final else branch, as does any other spec given to Create, so both
            // get Revision3Engine.
            if (Method.Equals(CipherSpec.RC4_40))
            {
                _security_engine = new Rc4Engine(this);
            }
            else if (Method.Equals(CipherSpec.AES128))
            {
                _security_engine = new AesV2Engine(this);
            }
            else if (Method.Equals(CipherSpec.AES256))
            {
                // New AES-256 documents use revision 6 hashing, so R is written as 6.
                _security_engine = new Revision6AesEngine(this, true);
            }
            else
            {
                _security_engine = new Revision3Engine(this);
            }
            // Runs before _is_encrypted is set, so if it throws the handler stays unauthenticated.
            _security_engine.WriteEntries();
            _is_encrypted = true;
        }
        finally
        {
            ((ChangeTracker)NodeExtensions.ToKa(this)).SetLocked(true);
        }
    }

    /// <summary>
    /// The method goes straight into the field, skipping the Method setter's check; the handler has
    /// no engine or document state until Initialize runs.
    /// </summary>
    internal static StandardEncryption Create(CipherSpec method)
    {
        PdfDictionary document_dictionary = PdfDictionary.Create();
        document_dictionary.MarkNew();
        return new StandardEncryption(document_dictionary)
        {
            _algorithm_policy = method
        };
    }

    internal static StandardEncryption FromDictionary(PdfDictionary encryption_dictionary, DocumentState state, byte[] document_id)
    {
        StandardEncryption engine;
        // A missing R reads as 0 and falls outside 2..6, so unsupported dictionaries give null
        // rather than an exception.
        int revision = DictionaryAccess.Get<PdfNumber>(encryption_dictionary, PdfName.R, PdfNumber.Zero).ToInt();
        if (revision < 2 || revision > 6)
        {
            return null;
        }

        bool encrypt_streams = true;
        bool encrypt_embedded = true;
        bool encrypt_metadata = true;
        // Only revisions 4 and up carry crypt filters; for 2 and 3 all three parts stay encrypted.
        if (revision >= 4)
        {
            var crypt_filters = DictionaryAccess.Resolve(
                encryption_dictionary, PdfName.CF, true, new ObjectKind[] { ObjectKind.Dictionary }) as PdfDictionary;
            var std_filter = (crypt_filters != null
                ? DictionaryAccess.Resolve(crypt_filters, PdfName.StdCF, true, new ObjectKind[] { ObjectKind.Dictionary })
                : null) as PdfDictionary;
            // A missing CF, a CF without StdCF, or a StdCF without CFM all return null.
            if (std_filter == null)
            {
                return null;
            }
            var filter_method = DictionaryAccess.Get<PdfName>(std_filter, PdfName.CFM, PdfName.None);
            if (PdfName.None.Equals(filter_method))
            {
                return null;
            }
            // Absent StmF and StrF default to Identity, so streams count as encrypted only when at
            // least one names another filter; e.g. StmF=StdCF with StrF absent gives true.
            encrypt_streams = !PdfName.Identity.Equals(DictionaryAccess.Get<PdfName>(encryption_dictionary, PdfName.StmF, PdfName.Identity))
                              || !PdfName.Identity.Equals(DictionaryAccess.Get<PdfName>(encryption_dictionary, PdfName.StrF, PdfName.Identity));
            // Metadata counts as encrypted only when streams are and EncryptMetadata is absent or
            // true.
            encrypt_metadata = encrypt_streams
                               && DictionaryAccess.Get<BooleanObject>(encryption_dictionary, PdfName.EncryptMetadata, BooleanObject.GetTrue()).GetValue();
            encrypt_embedded = encrypt_streams;
            // Empty marks a missing EFF and is compared by reference; without EFF, embedded files
            // follow the stream setting.
            var embedded_filter_key = DictionaryAccess.Get<PdfName>(encryption_dictionary, PdfName.EFF, PdfName.Empty);
            if (!ReferenceEquals(embedded_filter_key, PdfName.Empty))
            {
                // With EFF present, embedded files are encrypted only when it is not Identity and
                // names a dictionary inside CF.
                encrypt_embedded = !PdfName.Identity.Equals(embedded_filter_key)
                                   && DictionaryAccess.Resolve(crypt_filters, embedded_filter_key, true, new ObjectKind[] { ObjectKind.Dictionary }) != null;
            }
        }

        DecryptFlags options = DecryptFlags.None;
        if (encrypt_streams)
        {
            options |= DecryptFlags.Streams;
        }
        if (encrypt_embedded)
        {
            options |= DecryptFlags.EmbeddedFiles;
        }
        if (encrypt_metadata)
        {
            options |= DecryptFlags.Metadata;
        }

        // Revision and the StdCF method choose the engine; each case assigns the cipher field
        // directly, so no setter check applies.
        switch (revision)
        {
            case 2:
                engine = new StandardEncryption(encryption_dictionary)
                {
                    _algorithm_policy = CipherSpec.RC4_40
                };
                engine._security_engine = new Rc4Engine(engine);
                break;
            case 3:
                // Length is in bits with default 40 and must be 40..128 in steps of 8; e.g. 128
                // passes, while 44 or 136 throw IOException instead of returning null.
                int key_length = DictionaryAccess.Get<PdfNumber>(encryption_dictionary, PdfName.Length, PdfNumber.FromInt(40)).ToInt();
                if (key_length > 128 || key_length < 40 || key_length % 8 != 0)
                {
                    throw new IOException(ResourceStringDecoder.GetString(508451212));
                }
                engine = new StandardEncryption(encryption_dictionary)
                {
                    _algorithm_policy = new CipherSpec(CipherAlgorithm.RC4, key_length)
                };
                engine._security_engine = new Revision3Engine(engine);
                break;
            case 4:
            case 5:
            case 6:
                // CF and StdCF are resolved again; the earlier revision-4 block already returned
                // null when either is missing.
                var cfdict = DictionaryAccess.Resolve(
                    encryption_dictionary, PdfName.CF, true, new ObjectKind[] { ObjectKind.Dictionary }) as PdfDictionary;
                var std_cf = (cfdict != null
                    ? DictionaryAccess.Resolve(cfdict, PdfName.StdCF, true, new ObjectKind[] { ObjectKind.Dictionary })
                    : null) as PdfDictionary;
                if (std_cf == null)
                {
                    return null;
                }
                var cfmethod = DictionaryAccess.Get<PdfName>(std_cf, PdfName.CFM, PdfName.None);
                // V2 selects the 128-bit RC4 spec with the revision-3 derivation, AESV2 the
                // 128-bit AES engine, AESV3 the 256-bit one; any other CFM returns null.
                if (PdfName.V2.Equals(cfmethod))
                {
                    engine = new StandardEncryption(encryption_dictionary)
                    {
                        _algorithm_policy = CipherSpec.RC4_128
                    };
                    engine._security_engine = new Revision3Engine(engine);
                }
                else if (PdfName.AESV2.Equals(cfmethod))
                {
                    engine = new StandardEncryption(encryption_dictionary)
                    {
                        _algorithm_policy = CipherSpec.AES128
                    };
                    engine._security_engine = new AesV2Engine(engine);
                }
                else if (PdfName.AESV3.Equals(cfmethod))
                {
                    engine = new StandardEncryption(encryption_dictionary)
                    {
                        _algorithm_policy = CipherSpec.AES256
                    };
                    // Revision-6 hashing is used only when R is exactly 6; R 4 or 5 with AESV3
                    // uses the single-digest hash.
                    engine._security_engine = new Revision6AesEngine(engine, revision == 6);
                }
                else
                {
                    return null;
                }
                break;
            // Unreachable after the 2..6 range check, but it keeps engine definitely assigned.
            default:
                return null;
        }

        engine._document_id = document_id;
        engine._document_state = state;
        engine._options = options;
        // P defaults to -64 for revision 2 and -3904 otherwise; & -4 clears the two lowest bits,
        // e.g. 7 & -4 = 4. The dictionary is then locked before the handler is returned.
        engine._permissions = (ColorSpaceFlag)(DictionaryAccess.Get<PdfNumber>(
            encryption_dictionary,
            PdfName.P,
            PdfNumber.FromInt(revision == 2 ? -64 : -3904)).ToInt() & -4);
        ((ChangeTracker)encryption_dictionary).SetLocked(true);
        return engine;
    }

    /// <summary>
    /// RC4 of revision 3, or revision 4 with the V2 crypt filter.
    /// </summary>
    private class Revision3Engine : Rc4Engine
    {
        /// <summary>
        /// Four 255 bytes appended to the file-key hash when metadata is left unencrypted, so the
        /// same password yields a different key for that option.
        /// </summary>
        private static readonly byte[] metadataMarker = new byte[] { 255, 255, 255, 255 };

        public Revision3Engine(StandardEncryption owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Key length is Method's bit length over 8, e.g. 128 bits gives 16 bytes. The hash takes
        /// padded password, O, P as 4 little-endian bytes, document ID and the optional marker;
        /// then 50 rounds each rehash the first key.Length bytes, and those bytes become the key.
        /// </summary>
        protected override byte[] ComputeFileKey(byte[] padded_password, byte[] owner_value)
        {
            // P comes from the dictionary when present; WriteEntries writes it before calling
            // this. With no permission bits set the default is -3904 = 0xFFFFF0C0, hashed as bytes
            // C0 F0 FF FF.
            int permissions = DictionaryAccess.Get<PdfNumber>(
                NodeExtensions.ToKa(owner),
                PdfName.P,
                PdfNumber.FromInt(((int)owner.Permissions | -3904) & -4)).ToInt();
            byte[] key = new byte[owner.Method.GetKeyLength() / 8];

            md5.Reset();
            md5.BlockUpdate(padded_password, 0, padded_password.Length);
            md5.BlockUpdate(owner_value, 0, owner_value.Length);

            byte[] permission_bytes = new byte[4];
            permission_bytes[0] = (byte)permissions;
            permission_bytes[1] = (byte)(permissions >> 8);
            permission_bytes[2] = (byte)(permissions >> 16);
            permission_bytes[3] = (byte)(permissions >> 24);
            md5.BlockUpdate(permission_bytes, 0, 4);
            md5.BlockUpdate(owner._document_id, 0, owner._document_id.Length);

            if ((owner.Options & DecryptFlags.Metadata) != DecryptFlags.Metadata)
            {
                md5.BlockUpdate(metadataMarker, 0, metadataMarker.Length);
            }

            byte[] hash = new byte[md5.GetDigestSize()];
            md5.DoFinal(hash, 0);

            // Each round overwrites only the first key.Length bytes of hash, so the bytes after
            // them keep the initial digest and are never used.
            for (int i = 0; i < 50; i++)
            {
                Array.Copy(ComputeMd5(hash, 0, key.Length), 0, hash, 0, key.Length);
            }
            Array.Copy(hash, 0, key, 0, key.Length);
            return key;
        }

        /// <summary>
        /// Hashes the padded password, rehashes its first key.Length bytes 50 times, then applies
        /// 20 RC4 passes to a 32-byte copy of data, pass i keyed by every key byte XOR i for i from
        /// 0 to 19. WriteEntries uses it to build O from the user padded password; ValidatePassword
        /// applies it to O.
        /// </summary>
        protected override byte[] RecoverFileKey(byte[] data, byte[] padded_password)
        {
            byte[] result = new byte[32];
            byte[] hash = ComputeMd5(padded_password, 0, padded_password.Length);
            byte[] key = new byte[owner.Method.GetKeyLength() / 8];

            for (int i = 0; i < 50; i++)
            {
                // This Array.Copy overload copies key.Length bytes from index 0 to index 0.
                Array.Copy(ComputeMd5(hash, 0, key.Length), hash, key.Length);
            }

            Array.Copy(data, 0, result, 0, 32);
            for (int i = 0; i < 20; i++)
            {
                for (int j = 0; j < key.Length; j++)
                {
                    key[j] = (byte)(hash[j] ^ i);
                }
                rc4Cipher.SetKey(key);
                rc4Cipher.ProcessInPlace(result);
            }
            return result;
        }

        /// <summary>
        /// Unlike the revision-2 version, it hashes passwordPadding plus document ID, copies 16
        /// bytes into a 32-byte result, then runs 20 RC4 passes over those 16 bytes keyed by file
        /// key XOR i. Bytes 16..31 stay zero, which is why validation compares only 16.
        /// </summary>
        protected override byte[] ComputeUserHash(byte[] file_key)
        {
            byte[] result = new byte[32];

            md5.Reset();
            md5.BlockUpdate(passwordPadding, 0, passwordPadding.Length);
            md5.BlockUpdate(owner._document_id, 0, owner._document_id.Length);
            byte[] hash = new byte[md5.GetDigestSize()];
            md5.DoFinal(hash, 0);

            Array.Copy(hash, 0, result, 0, 16);

            for (int i = 0; i < 20; i++)
            {
                for (int j = 0; j < file_key.Length; j++)
                {
                    // The digest buffer is reused to hold the XORed key, so the file key must not
                    // be longer than the digest.
                    hash[j] = (byte)(file_key[j] ^ i);
                }
                rc4Cipher.SetKey(hash, 0, file_key.Length);
                rc4Cipher.ProcessInPlace(result, 0, 16);
            }
            return result;
        }

        /// <summary>
        /// Same two-step check as the revision-2 engine, but it compares only the first 16 bytes of
        /// U: the owner interpretation first (result 1), then the password used directly as the
        /// user password (result 2).
        /// </summary>
        public override int ValidatePassword(string password)
        {
            byte[] padded_password = PadPassword(password);
            PdfDictionary encryption_dictionary = NodeExtensions.ToKa(owner);
            byte[] owner_value = ((PdfString)encryption_dictionary[PdfName.O]).ToArray();
            byte[] user_value = ((PdfString)encryption_dictionary[PdfName.U]).ToArray();

            // Processing O with the tried password gives a candidate padded user password; U is
            // rebuilt from it and compared.
            byte[] user_padded = RecoverFileKey(owner_value, padded_password);
            fileKey = ComputeFileKey(user_padded, owner_value);
            byte[] computed_user_value = ComputeUserHash(fileKey);

            int result = 1;
            if (!user_value.Take(16).SequenceEqual(computed_user_value.Take(16)))
            {
                fileKey = ComputeFileKey(padded_password, owner_value);
                computed_user_value = ComputeUserHash(fileKey);
                if (!user_value.Take(16).SequenceEqual(computed_user_value.Take(16)))
                {
                    fileKey = null;
                    return 0;
                }
                result = 2;
            }
            return result;
        }

        /// <summary>
        /// P must be stored before ComputeFileKey reads it back. With all three options set this
        /// writes revision 3 without crypt filters; otherwise it writes revision 4 with one StdCF
        /// filter using V2.
        /// </summary>
        public override void WriteEntries()
        {
            PdfDictionary trailer = NodeExtensions.ToKa(owner);
            trailer[PdfName.Filter] = PdfName.Standard;
            trailer[PdfName.P] = PdfNumber.FromInt(((int)owner.Permissions | -3904) & -4);

            byte[] user_padded = PadPassword(owner.UserPassword);
            byte[] owner_padded = PadPassword(owner.OwnerPassword);
            // The owner padded password keys the transform of the user padded password; the result
            // becomes O, and O is then hashed into the file key.
            byte[] owner_key = RecoverFileKey(user_padded, owner_padded);
            fileKey = ComputeFileKey(user_padded, owner_key);
            byte[] user_key = ComputeUserHash(fileKey);

            trailer[PdfName.O] = PdfString.FromBytes(owner_key, PdfEncoding.Raw);
            trailer[PdfName.U] = PdfString.FromBytes(user_key, PdfEncoding.Raw);

            // Only exactly all three flags keep revision 3; any subset needs the crypt filter
            // entries below.
            if (owner.Options == (DecryptFlags.Streams | DecryptFlags.EmbeddedFiles | DecryptFlags.Metadata))
            {
                trailer[PdfName.R] = PdfNumber.FromInt(3);
                trailer[PdfName.V] = PdfNumber.FromInt(2);
                trailer[PdfName.Length] = PdfNumber.FromInt(owner.Method.GetKeyLength());
                return;
            }

            trailer[PdfName.R] = PdfNumber.FromInt(4);
            trailer[PdfName.V] = PdfNumber.FromInt(4);

            // StmF and StrF name StdCF only when streams are encrypted; when left absent,
            // FromDictionary reads them back as Identity. EFF is written only when the
            // embedded-files choice differs from the stream choice.
            if ((owner.Options & DecryptFlags.Streams) == DecryptFlags.Streams)
            {
                trailer[PdfName.StmF] = PdfName.StdCF;
                trailer[PdfName.StrF] = PdfName.StdCF;
                if ((owner.Options & DecryptFlags.EmbeddedFiles) != DecryptFlags.EmbeddedFiles)
                {
                    trailer[PdfName.EFF] = PdfName.Identity;
                }
            }
            else if ((owner.Options & DecryptFlags.EmbeddedFiles) == DecryptFlags.EmbeddedFiles)
            {
                trailer[PdfName.EFF] = PdfName.StdCF;
            }
            if ((owner.Options & DecryptFlags.Metadata) != DecryptFlags.Metadata)
            {
                trailer[PdfName.EncryptMetadata] = BooleanObject.GetFalse();
            }

            PdfDictionary crypt_dictionary = PdfDictionary.Create();
            trailer[PdfName.CF] = crypt_dictionary;
            PdfDictionary std_crypt_dictionary = PdfDictionary.Create();
            crypt_dictionary[PdfName.StdCF] = std_crypt_dictionary;
            // The top-level Length, in bits, is written only above 40; the filter's Length is in
            // bytes, e.g. 128 bits gives 16.
            if (owner.Method.GetKeyLength() > 40)
            {
                trailer[PdfName.Length] = PdfNumber.FromInt(owner.Method.GetKeyLength());
            }
            std_crypt_dictionary[PdfName.CFM] = PdfName.V2;
            std_crypt_dictionary[PdfName.Length] = PdfNumber.FromInt(owner.Method.GetKeyLength() / 8);
            // EFOpen applies only when embedded files are the sole encrypted part; any other
            // combination uses DocOpen.
            std_crypt_dictionary[PdfName.AuthEvent] = owner.Options == DecryptFlags.EmbeddedFiles ? PdfName.EFOpen : PdfName.DocOpen;
        }
    }

    /// <summary>
    /// 256-bit AES, revision 5 or 6.
    /// </summary>
    private sealed class Revision6AesEngine : EncryptionEngineBase
    {
        /// <summary>
        /// Chooses the iterated hash over a single digest; fixed at construction.
        /// </summary>
        private bool useRevision6;
        /// <summary>
        /// The random 32 bytes from WriteEntries or the key unwrapped from OE or UE; it serves
        /// every object, since SetObjectContext does nothing here.
        /// </summary>
        private byte[] fileKey;

        public Revision6AesEngine(StandardEncryption owner, bool revision_6_hashing)
            : base(owner)
        {
            useRevision6 = revision_6_hashing;
        }

        private byte[] ComputeHash(byte[] password, byte[] salt, int offset, int length)
        {
            return ComputeHash(password, salt, offset, length, null);
        }

        /// <summary>
        /// Digests the password, length salt bytes from offset, and user_key when given. Without
        /// revision-6 hashing that single digest is the result; otherwise it seeds the loop below.
        /// </summary>
        private byte[] ComputeHash(byte[] password, byte[] salt, int offset, int length, byte[] user_key)
        {
            IDigest first_digest = DigestUtilities.GetDigest(ResourceStringDecoder.GetString(508452787));
            first_digest.BlockUpdate(password, 0, password.Length);
            first_digest.BlockUpdate(salt, offset, length);
            if (user_key != null)
            {
                first_digest.BlockUpdate(user_key, 0, user_key.Length);
            }
            byte[] hash = new byte[first_digest.GetDigestSize()];
            first_digest.DoFinal(hash, 0);

            if (useRevision6)
            {
                IDigest second_digest = DigestUtilities.GetDigest(ResourceStringDecoder.GetString(508452737));
                IDigest third_digest = DigestUtilities.GetDigest(ResourceStringDecoder.GetString(508452751));
                int user_key_length = user_key != null ? user_key.Length : 0;
                int prefix_length = password.Length + user_key_length;
                int round = 0;
                byte[] encrypted;
                do
                {
                    // Each round's block is password, current hash and optional user_key, repeated
                    // 64 times, then encrypted with AES-CBC keyed by the hash's first 16 bytes,
                    // with the next 16 as the IV.
                    int block_length = prefix_length + hash.Length;
                    byte[] sequence = new byte[block_length * 64];
                    Array.Copy(password, 0, sequence, 0, password.Length);
                    Array.Copy(hash, 0, sequence, password.Length, hash.Length);
                    if (user_key != null)
                    {
                        Array.Copy(user_key, 0, sequence, password.Length + hash.Length, user_key_length);
                    }
                    for (int i = 1; i < 64; i++)
                    {
                        Array.Copy(sequence, 0, sequence, block_length * i, block_length);
                    }

                    AesCbcTransform aes = new AesCbcTransform(true, hash.Take(16).ToArray(), hash.Skip(16).Take(16).ToArray());
                    encrypted = aes.Transform(sequence, 0, sequence.Length);

                    IDigest digest = null;
                    // The first 16 ciphertext bytes, read as an unsigned big-endian number mod 3,
                    // pick which digest hashes the whole ciphertext; digests are reused across
                    // rounds, hence the Reset.
                    switch (new BigInteger(1, encrypted.Take(16).ToArray()).Remainder(BigInteger.ValueOf(3L)).IntValue)
                    {
                        case 0:
                            digest = first_digest;
                            break;
                        case 1:
                            digest = second_digest;
                            break;
                        case 2:
                            digest = third_digest;
                            break;
                    }
                    digest.Reset();
                    digest.BlockUpdate(encrypted, 0, encrypted.Length);
                    hash = new byte[digest.GetDigestSize()];
                    digest.DoFinal(hash, 0);
                    // round counts finished rounds. The loop runs at least 64 rounds, then
                    // continues while the ciphertext's last byte exceeds round - 32; e.g. after
                    // round 64 it stops on a last byte of 32 or less, and at round 287 the bound
                    // reaches 255, so it always stops by then.
                    round++;
                }
                while (round <= 63 || (encrypted[encrypted.Length - 1] & 255) > round - 32);

                // A longer final digest is cut to its first 32 bytes.
                hash = hash.Length == 32 ? hash : hash.Take(32).ToArray();
            }
            return hash;
        }

        /// <summary>
        /// Left empty: AES-256 encrypts each object with the file key, with no per-object key.
        /// </summary>
        public override void SetObjectContext(ObjectId id)
        {
        }

        public override byte[] EncryptData(byte[] data)
        {
            return EncryptAes(fileKey, data);
        }

        public override byte[] DecryptData(byte[] data)
        {
            return DecryptAes(fileKey, data);
        }

        /// <summary>
        /// Password bytes are UTF-8 cut to 127 bytes, and null gives none. The owner check runs
        /// first, then the user check; 1 or 2 is returned only if Perms also decrypts correctly,
        /// otherwise 0 with the file key cleared.
        /// </summary>
        public override int ValidatePassword(string password)
        {
            byte[] password_bytes = password == null ? new byte[0] : Encoding.UTF8.GetBytes(password).Take(127).ToArray();
            PdfDictionary encryption_dictionary = NodeExtensions.ToKa(owner);
            byte[] owner_value = ((PdfString)encryption_dictionary[PdfName.O]).ToArray();
            byte[] user_value = ((PdfString)encryption_dictionary[PdfName.U]).ToArray();
            byte[] owner_encrypted_key = ((PdfString)encryption_dictionary[PdfName.OE]).ToArray();
            byte[] user_encrypted_key = ((PdfString)encryption_dictionary[PdfName.UE]).ToArray();
            byte[] perms = ((PdfString)encryption_dictionary[PdfName.Perms]).ToArray();

            // The owner check salts with O[32..40) and appends the whole U; a match means O's
            // first 32 bytes equal the hash.
            byte[] hash = ComputeHash(password_bytes, owner_value, 32, 8, user_value);
            int protection_type;
            if (hash.Take(32).SequenceEqual(owner_value.Take(32)))
            {
                protection_type = 1;
                // The key salt O[40..48) gives the intermediate key that decrypts OE into the file
                // key.
                hash = ComputeHash(password_bytes, owner_value, 40, 8, user_value);
                fileKey = new AesCbcTransform(false, hash).Transform(owner_encrypted_key, 0, owner_encrypted_key.Length);
            }
            else
            {
                protection_type = 2;
                // The user check uses U[32..40) with no appended key, and U[40..48) to derive the
                // key that decrypts UE.
                hash = ComputeHash(password_bytes, user_value, 32, 8);
                if (!hash.Take(32).SequenceEqual(user_value.Take(32)))
                {
                    fileKey = null;
                    return 0;
                }
                hash = ComputeHash(password_bytes, user_value, 40, 8);
                fileKey = new AesCbcTransform(false, hash).Transform(user_encrypted_key, 0, user_encrypted_key.Length);
            }

            // Bytes 9..11 of the decrypted Perms must be 'a', 'd', 'b'; otherwise the unwrapped
            // key is rejected even though the hash matched.
            byte[] decrypted_perms = new AesCbcTransform(false, fileKey).Transform(perms, 0, perms.Length);
            if (decrypted_perms[9] != (byte)'a' || decrypted_perms[10] != (byte)'d' || decrypted_perms[11] != (byte)'b')
            {
                fileKey = null;
                return 0;
            }
            return protection_type;
        }

        /// <summary>
        /// Makes a fresh random file key and salts on every call, so rewriting changes O, U, OE, UE
        /// and Perms. Each salt's first 8 bytes check the password, and the last 8 derive the key
        /// that wraps the file key.
        /// </summary>
        public override void WriteEntries()
        {
            // A null or empty password gives zero bytes; otherwise the prepared bytes are cut to
            // 127.
            byte[] user_bytes = string.IsNullOrEmpty(owner.UserPassword)
                ? Array.Empty<byte>()
                : ObjectResolver.Prepare((IHasher)ColorFactory.GetDefault(), owner.UserPassword).Take(127).ToArray();
            byte[] owner_bytes = string.IsNullOrEmpty(owner.OwnerPassword)
                ? Array.Empty<byte>()
                : ObjectResolver.Prepare((IHasher)ColorFactory.GetDefault(), owner.OwnerPassword).Take(127).ToArray();

            byte[] user_salts = EntropySource.GetRandomBytes(16);
            byte[] owner_salts = EntropySource.GetRandomBytes(16);
            fileKey = EntropySource.GetRandomBytes(32);

            byte[] hash = ComputeHash(user_bytes, user_salts, 0, 8);
            // U is 48 bytes: up to 32 bytes of hash, then the 16 salt bytes at offset 32, which
            // overwrite any hash bytes past 32.
            byte[] user_key = new byte[48];
            Array.Copy(hash, user_key, Math.Min(hash.Length, 48));
            Array.Copy(user_salts, 0, user_key, 32, 16);
            hash = ComputeHash(user_bytes, user_salts, 8, 8);
            byte[] user_encryption_key = new AesCbcTransform(true, hash).Transform(fileKey, 0, fileKey.Length);

            // The owner hashes also take the full 48-byte U, so O only validates against this U.
            hash = ComputeHash(owner_bytes, owner_salts, 0, 8, user_key);
            byte[] owner_key = new byte[48];
            Array.Copy(hash, owner_key, Math.Min(hash.Length, 48));
            Array.Copy(owner_salts, 0, owner_key, 32, 16);
            hash = ComputeHash(owner_bytes, owner_salts, 8, 8, user_key);
            byte[] owner_encryption_key = new AesCbcTransform(true, hash).Transform(fileKey, 0, fileKey.Length);

            // Perms plaintext has P little-endian in bytes 0..3, 0xFF in 4..7, 'T' or 'F' for
            // metadata in 8, 'a', 'd', 'b' in 9..11 and random bytes in 12..15; it is encrypted
            // with the file key.
            int unencrypted_permissions = ((int)owner.Permissions | -3904) & -4;
            byte[] plain_permissions = EntropySource.GetRandomBytes(16);
            plain_permissions[0] = (byte)unencrypted_permissions;
            plain_permissions[1] = (byte)(unencrypted_permissions >> 8);
            plain_permissions[2] = (byte)(unencrypted_permissions >> 16);
            plain_permissions[3] = (byte)(unencrypted_permissions >> 24);
            plain_permissions[4] = 0xff;
            plain_permissions[5] = 0xff;
            plain_permissions[6] = 0xff;
            plain_permissions[7] = 0xff;
            plain_permissions[8] = (owner.Options & DecryptFlags.Metadata) == DecryptFlags.Metadata ? (byte)'T' : (byte)'F';
            plain_permissions[9] = (byte)'a';
            plain_permissions[10] = (byte)'d';
            plain_permissions[11] = (byte)'b';
            byte[] encrypted_permissions = new AesCbcTransform(true, fileKey).Transform(plain_permissions, 0, plain_permissions.Length);

            PdfDictionary trailer = NodeExtensions.ToKa(owner);
            trailer[PdfName.Filter] = PdfName.Standard;
            trailer[PdfName.P] = PdfNumber.FromInt(((int)owner.Permissions | -3904) & -4);
            trailer[PdfName.O] = PdfString.FromBytes(owner_key, PdfEncoding.Raw);
            trailer[PdfName.U] = PdfString.FromBytes(user_key, PdfEncoding.Raw);
            trailer[PdfName.Perms] = PdfString.FromBytes(encrypted_permissions, PdfEncoding.Raw);
            trailer[PdfName.OE] = PdfString.FromBytes(owner_encryption_key, PdfEncoding.Raw);
            trailer[PdfName.UE] = PdfString.FromBytes(user_encryption_key, PdfEncoding.Raw);
            // R follows the hashing mode and V is always 5; the filter entries follow the same
            // rules as the revision-4 writers.
            trailer[PdfName.R] = PdfNumber.FromInt(useRevision6 ? 6 : 5);
            trailer[PdfName.V] = PdfNumber.FromInt(5);

            if ((owner.Options & DecryptFlags.Streams) == DecryptFlags.Streams)
            {
                trailer[PdfName.StmF] = PdfName.StdCF;
                trailer[PdfName.StrF] = PdfName.StdCF;
                if ((owner.Options & DecryptFlags.EmbeddedFiles) != DecryptFlags.EmbeddedFiles)
                {
                    trailer[PdfName.EFF] = PdfName.Identity;
                }
            }
            else if ((owner.Options & DecryptFlags.EmbeddedFiles) == DecryptFlags.EmbeddedFiles)
            {
                trailer[PdfName.EFF] = PdfName.StdCF;
            }
            if ((owner.Options & DecryptFlags.Metadata) != DecryptFlags.Metadata)
            {
                trailer[PdfName.EncryptMetadata] = BooleanObject.GetFalse();
            }

            PdfDictionary crypt_dictionary = PdfDictionary.Create();
            trailer[PdfName.CF] = crypt_dictionary;
            PdfDictionary std_crypt_dictionary = PdfDictionary.Create();
            crypt_dictionary[PdfName.StdCF] = std_crypt_dictionary;
            std_crypt_dictionary[PdfName.CFM] = PdfName.AESV3;
            std_crypt_dictionary[PdfName.Length] = PdfNumber.FromInt(32);
            std_crypt_dictionary[PdfName.AuthEvent] = owner.Options == DecryptFlags.EmbeddedFiles ? PdfName.EFOpen : PdfName.DocOpen;
        }
    }

    /// <summary>
    /// Engines share one sequence: ValidatePassword or WriteEntries sets the file key,
    /// SetObjectContext derives any per-object key, and EncryptData or DecryptData uses it. owner
    /// supplies passwords, options, permissions, document ID and the dictionary that entries are
    /// read from and written to.
    /// </summary>
    private abstract class EncryptionEngineBase
    {
        protected StandardEncryption owner;

        public abstract void SetObjectContext(ObjectId id);

        public abstract int ValidatePassword(string password);

        public abstract byte[] EncryptData(byte[] data);

        public abstract byte[] DecryptData(byte[] data);

        public abstract void WriteEntries();

        protected EncryptionEngineBase(StandardEncryption owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// AES-CBC with PKCS padding; the random IV is written in front of the result.
        /// </summary>
        protected static byte[] EncryptAes(byte[] key, byte[] input)
        {
            MemoryStream result = new MemoryStream();
            var encryptor = new PaddedBufferedBlockCipher(new CbcBlockCipher(new AesFastEngine()));
            var keyParameter = new KeyParameter(key);
            byte[] iv = EntropySource.GetRandomBytes(16);
            result.Write(iv, 0, iv.Length);
            encryptor.Init(true, new ParametersWithIV(keyParameter, iv));

            // ProcessBytes outputs whole blocks and keeps the last block buffered, and DoFinal
            // pads and emits it; e.g. 20 input bytes give 16 here, 16 from DoFinal, 48 in all with
            // the IV.
            byte[] update = new byte[Math.Max(0, encryptor.GetUpdateOutputSize(input.Length))];
            result.Write(update, 0, encryptor.ProcessBytes(input, 0, input.Length, update, 0));
            update = new byte[Math.Max(0, encryptor.GetOutputSize(0))];
            int last_bytes_processed = 0;
            // If DoFinal throws, no final bytes are appended and the shorter output is returned
            // without error.
            try
            {
                last_bytes_processed = encryptor.DoFinal(update, 0);
            }
            catch
            {
            }
            result.Write(update, 0, last_bytes_processed);
            return result.ToArray();
        }

        /// <summary>
        /// Reverses <see cref="EncryptAes"/>; the first 16 bytes of the input are the IV.
        /// </summary>
        protected static byte[] DecryptAes(byte[] key, byte[] input)
        {
            // Input of 16 bytes or fewer holds no ciphertext beyond the IV and yields an empty
            // array.
            if (input.Length <= 16)
            {
                return new byte[0];
            }

            var encryptor = new PaddedBufferedBlockCipher(new CbcBlockCipher(new AesFastEngine()));
            var keyParameter = new KeyParameter(key);
            var iv = new byte[16];
            Array.Copy(input, iv, 16);
            encryptor.Init(false, new ParametersWithIV(keyParameter, iv));

            MemoryStream result = new MemoryStream();

            byte[] update = new byte[Math.Max(0, encryptor.GetUpdateOutputSize(input.Length - 16))];
            result.Write(update, 0, encryptor.ProcessBytes(input, 16, input.Length - 16, update, 0));
            update = new byte[Math.Max(0, encryptor.GetOutputSize(0))];
            int last_bytes_processed = 0;
            // DoFinal strips the padding; if it throws, only the bytes from ProcessBytes are
            // returned.
            try
            {
                last_bytes_processed = encryptor.DoFinal(update, 0);
            }
            catch
            {
            }
            result.Write(update, 0, last_bytes_processed);
            return result.ToArray();
        }
    }

    /// <summary>
    /// RC4 with a 40-bit key, revision 2.
    /// </summary>
    private class Rc4Engine : EncryptionEngineBase
    {
        /// <summary>
        /// Per-object key from SetObjectContext; EncryptData and DecryptData key from it.
        /// </summary>
        protected byte[] objectKey;
        /// <summary>
        /// Set by ValidatePassword or WriteEntries and cleared by a failed check; SetObjectContext
        /// reads its length, so a successful check or write must come first.
        /// </summary>
        protected byte[] fileKey;

        public Rc4Engine(StandardEncryption owner)
            : base(owner)
        {
        }

        private static readonly Encoding passwordEncoding = Encoding.GetEncoding(ResourceStringDecoder.GetString(508451268));
        /// <summary>
        /// Each engine has its own and they carry state between calls, so each use resets or
        /// rekeys them first.
        /// </summary>
        protected Rc4Cipher rc4Cipher = new Rc4Cipher();
        protected IDigest md5 = DigestUtilities.GetDigest(ResourceStringDecoder.GetString(508146255));
        /// <summary>
        /// 32 bytes that fill a short password's tail, replace an empty password entirely, and are
        /// RC4-processed to form U in revision 2.
        /// </summary>
        protected static readonly byte[] passwordPadding = new byte[]
        {
            40, 191, 78, 94, 78, 117, 138, 65, 100, 0, 78, 86, 255, 250, 1, 8,
            46, 46, 0, 182, 208, 104, 62, 128, 47, 12, 169, 254, 100, 83, 105, 122
        };

        /// <summary>
        /// Always returns 32 bytes: the password in the engine's encoding cut at 32, then filled
        /// from passwordPadding; e.g. a 5-byte password gives those 5 bytes followed by the first
        /// 27 padding bytes.
        /// </summary>
        protected static byte[] PadPassword(string password)
        {
            byte[] result = new byte[32];
            if (string.IsNullOrEmpty(password))
            {
                Array.Copy(passwordPadding, 0, result, 0, 32);
            }
            else
            {
                byte[] password_bytes = passwordEncoding.GetBytes(password);
                Array.Copy(password_bytes, 0, result, 0, Math.Min(password_bytes.Length, 32));
                if (password_bytes.Length < 32)
                {
                    Array.Copy(passwordPadding, 0, result, password_bytes.Length, 32 - password_bytes.Length);
                }
            }
            return result;
        }

        /// <summary>
        /// Resets first because md5 is shared with the other key steps and may hold earlier input.
        /// </summary>
        protected byte[] ComputeMd5(byte[] message, int offset, int length)
        {
            md5.Reset();
            md5.BlockUpdate(message, offset, length);
            byte[] result = new byte[md5.GetDigestSize()];
            md5.DoFinal(result, 0);
            return result;
        }

        /// <summary>
        /// Revision-2 key: one digest of padded password, O, P as 4 little-endian bytes and
        /// document ID, cut to 5 bytes; the fallback P here uses -64.
        /// </summary>
        protected virtual byte[] ComputeFileKey(byte[] padded_password, byte[] owner_value)
        {
            int permissions = DictionaryAccess.Get<PdfNumber>(
                NodeExtensions.ToKa(owner),
                PdfName.P,
                PdfNumber.FromInt(((int)owner.Permissions | -64) & -4)).ToInt();
            byte[] key = new byte[5];

            md5.Reset();
            md5.BlockUpdate(padded_password, 0, padded_password.Length);
            md5.BlockUpdate(owner_value, 0, owner_value.Length);

            byte[] permission_bytes = new byte[4];
            permission_bytes[0] = (byte)permissions;
            permission_bytes[1] = (byte)(permissions >> 8);
            permission_bytes[2] = (byte)(permissions >> 16);
            permission_bytes[3] = (byte)(permissions >> 24);
            md5.BlockUpdate(permission_bytes, 0, 4);
            md5.BlockUpdate(owner._document_id, 0, owner._document_id.Length);

            byte[] hash = new byte[md5.GetDigestSize()];
            md5.DoFinal(hash, 0);

            Array.Copy(hash, 0, key, 0, key.Length);
            return key;
        }

        /// <summary>
        /// RC4 keyed by the first 5 bytes of the padded password's digest; processing 32 bytes
        /// builds O and, since RC4 is symmetric, also recovers the user padded password from O.
        /// </summary>
        protected virtual byte[] RecoverFileKey(byte[] data, byte[] padded_password)
        {
            byte[] result = new byte[32];
            byte[] hash = ComputeMd5(padded_password, 0, padded_password.Length);
            rc4Cipher.SetKey(hash, 0, 5);
            rc4Cipher.Process(data, result);
            return result;
        }

        /// <summary>
        /// U is passwordPadding RC4-processed under the file key.
        /// </summary>
        protected virtual byte[] ComputeUserHash(byte[] file_key)
        {
            byte[] result = new byte[32];
            rc4Cipher.SetKey(file_key);
            rc4Cipher.Process(passwordPadding, result);
            return result;
        }

        /// <summary>
        /// Digests the file key plus the object number's low 3 bytes and the generation's low 2
        /// bytes, little-endian, and keeps file key length + 5 bytes, at most 16; e.g. a 5-byte key
        /// gives 10, a 16-byte key 16.
        /// </summary>
        public override void SetObjectContext(ObjectId id)
        {
            md5.Reset();
            byte[] object_bytes = new byte[5];
            object_bytes[0] = (byte)id.GetNumber();
            object_bytes[1] = (byte)(id.GetNumber() >> 8);
            object_bytes[2] = (byte)(id.GetNumber() >> 16);
            object_bytes[3] = (byte)id.GetGeneration();
            object_bytes[4] = (byte)(id.GetGeneration() >> 8);
            md5.BlockUpdate(fileKey, 0, fileKey.Length);
            md5.BlockUpdate(object_bytes, 0, 5);
            byte[] hash = new byte[md5.GetDigestSize()];
            md5.DoFinal(hash, 0);
            objectKey = new byte[Math.Min(16, fileKey.Length + 5)];
            Array.Copy(hash, objectKey, objectKey.Length);
        }

        /// <summary>
        /// Rekeys on each call so each object starts a fresh keystream; encryption and decryption
        /// are the same RC4 operation.
        /// </summary>
        public override byte[] EncryptData(byte[] data)
        {
            byte[] result = new byte[data.Length];
            rc4Cipher.SetKey(objectKey, 0, objectKey.Length);
            rc4Cipher.Process(data, 0, data.Length, result, 0);
            return result;
        }

        public override byte[] DecryptData(byte[] data)
        {
            byte[] result = new byte[data.Length];
            rc4Cipher.SetKey(objectKey, 0, objectKey.Length);
            rc4Cipher.Process(data, 0, data.Length, result, 0);
            return result;
        }

        public override int ValidatePassword(string password)
        {
            byte[] padded_password = PadPassword(password);
            PdfDictionary encryption_dictionary = NodeExtensions.ToKa(owner);
            byte[] owner_value = ((PdfString)encryption_dictionary[PdfName.O]).ToArray();
            byte[] user_value = ((PdfString)encryption_dictionary[PdfName.U]).ToArray();

            // Owner path first: process O with the tried password to recover the padded user
            // password, rebuild U and compare all 32 bytes.
            byte[] user_padded = RecoverFileKey(owner_value, padded_password);
            fileKey = ComputeFileKey(user_padded, owner_value);
            byte[] computed_user_value = ComputeUserHash(fileKey);

            int result = 1;
            if (!user_value.Take(32).SequenceEqual(computed_user_value.Take(32)))
            {
                // User path: the tried password's padding is used directly to derive the file key.
                fileKey = ComputeFileKey(padded_password, owner_value);
                computed_user_value = ComputeUserHash(fileKey);
                if (!user_value.Take(32).SequenceEqual(computed_user_value.Take(32)))
                {
                    fileKey = null;
                    return 0;
                }
                result = 2;
            }
            return result;
        }

        /// <summary>
        /// Writes R 2 and V 1, and stores P before ComputeFileKey reads it back.
        /// </summary>
        public override void WriteEntries()
        {
            PdfDictionary trailer = NodeExtensions.ToKa(owner);
            trailer[PdfName.Filter] = PdfName.Standard;
            trailer[PdfName.R] = PdfNumber.FromInt(2);
            trailer[PdfName.V] = PdfNumber.FromInt(1);
            trailer[PdfName.P] = PdfNumber.FromInt(((int)owner.Permissions | -3904) & -4);

            byte[] user_padded = PadPassword(owner.UserPassword);
            byte[] owner_padded = PadPassword(owner.OwnerPassword);
            byte[] owner_key = RecoverFileKey(user_padded, owner_padded);
            fileKey = ComputeFileKey(user_padded, owner_key);
            byte[] user_key = ComputeUserHash(fileKey);

            trailer[PdfName.O] = PdfString.FromBytes(owner_key, PdfEncoding.Raw);
            trailer[PdfName.U] = PdfString.FromBytes(user_key, PdfEncoding.Raw);
        }
    }

    /// <summary>
    /// 128-bit AES with the AESV2 crypt filter, revision 4.
    /// </summary>
    private sealed class AesV2Engine : Revision3Engine
    {
        /// <summary>
        /// Appended after the object bytes when each AES object key is derived.
        /// </summary>
        private static readonly byte[] aesSalt = new byte[] { 0x73, 0x41, 0x6C, 0x54 };

        public AesV2Engine(StandardEncryption owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Same derivation as the RC4 engine with the 4-byte aesSalt appended; e.g. a 16-byte file
        /// key gives a 16-byte object key.
        /// </summary>
        public override void SetObjectContext(ObjectId id)
        {
            md5.Reset();
            byte[] object_bytes = new byte[5];
            object_bytes[0] = (byte)id.GetNumber();
            object_bytes[1] = (byte)(id.GetNumber() >> 8);
            object_bytes[2] = (byte)(id.GetNumber() >> 16);
            object_bytes[3] = (byte)id.GetGeneration();
            object_bytes[4] = (byte)(id.GetGeneration() >> 8);
            md5.BlockUpdate(fileKey, 0, fileKey.Length);
            md5.BlockUpdate(object_bytes, 0, 5);
            md5.BlockUpdate(aesSalt, 0, aesSalt.Length);
            byte[] hash = new byte[md5.GetDigestSize()];
            md5.DoFinal(hash, 0);
            objectKey = new byte[Math.Min(16, fileKey.Length + 5)];
            Array.Copy(hash, objectKey, objectKey.Length);
        }

        /// <summary>
        /// Each output carries its own random IV, so encrypting the same data twice gives different
        /// bytes.
        /// </summary>
        public override byte[] EncryptData(byte[] data)
        {
            return EncryptAes(objectKey, data);
        }

        public override byte[] DecryptData(byte[] data)
        {
            return DecryptAes(objectKey, data);
        }

        /// <summary>
        /// Always writes revision 4 with an AESV2 StdCF of 16 bytes, whatever Options holds; O, U
        /// and the file key come from the revision-3 derivation.
        /// </summary>
        public override void WriteEntries()
        {
            PdfDictionary trailer = NodeExtensions.ToKa(owner);
            trailer[PdfName.Filter] = PdfName.Standard;
            trailer[PdfName.P] = PdfNumber.FromInt(((int)owner.Permissions | -3904) & -4);

            byte[] user_padded = PadPassword(owner.UserPassword);
            byte[] owner_padded = PadPassword(owner.OwnerPassword);
            byte[] owner_key = RecoverFileKey(user_padded, owner_padded);
            fileKey = ComputeFileKey(user_padded, owner_key);
            byte[] user_key = ComputeUserHash(fileKey);

            trailer[PdfName.O] = PdfString.FromBytes(owner_key, PdfEncoding.Raw);
            trailer[PdfName.U] = PdfString.FromBytes(user_key, PdfEncoding.Raw);
            trailer[PdfName.R] = PdfNumber.FromInt(4);
            trailer[PdfName.V] = PdfNumber.FromInt(4);

            if ((owner.Options & DecryptFlags.Streams) == DecryptFlags.Streams)
            {
                trailer[PdfName.StmF] = PdfName.StdCF;
                trailer[PdfName.StrF] = PdfName.StdCF;
                if ((owner.Options & DecryptFlags.EmbeddedFiles) != DecryptFlags.EmbeddedFiles)
                {
                    trailer[PdfName.EFF] = PdfName.Identity;
                }
            }
            else if ((owner.Options & DecryptFlags.EmbeddedFiles) == DecryptFlags.EmbeddedFiles)
            {
                trailer[PdfName.EFF] = PdfName.StdCF;
            }
            if ((owner.Options & DecryptFlags.Metadata) != DecryptFlags.Metadata)
            {
                trailer[PdfName.EncryptMetadata] = BooleanObject.GetFalse();
            }

            PdfDictionary crypt_dictionary = PdfDictionary.Create();
            trailer[PdfName.CF] = crypt_dictionary;
            PdfDictionary std_crypt_dictionary = PdfDictionary.Create();
            crypt_dictionary[PdfName.StdCF] = std_crypt_dictionary;
            std_crypt_dictionary[PdfName.CFM] = PdfName.AESV2;
            std_crypt_dictionary[PdfName.Length] = PdfNumber.FromInt(16);
            std_crypt_dictionary[PdfName.AuthEvent] = owner.Options == DecryptFlags.EmbeddedFiles ? PdfName.EFOpen : PdfName.DocOpen;
        }
    }
}
