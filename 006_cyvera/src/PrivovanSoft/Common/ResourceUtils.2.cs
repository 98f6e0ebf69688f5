/*
 * Locates embedded resources in loaded assemblies. EnumerateEntries first yields each manifest
 * resource whose name matches a case-insensitive pattern built from the assembly name, an optional
 * path and an extension. If the assembly has a .g.resources manifest entry, it then reads a
 * resources file and yields the matching entries as memory streams with an absolute Uri.
 * GetDecompressedStream picks a name prefix from the executing assembly's name and gunzips each
 * matching manifest resource into memory. Both are iterators, so no lookup runs until enumeration
 * starts.
 */
namespace PrivovanSoft.Common {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.IO.Packaging;
    using System.Reflection;
    using System.Resources;
    using System.Text.RegularExpressions;

    internal static partial class ResourceUtils {
        public static IEnumerable<(Func<Stream> Open, Uri Uri)> EnumerateEntries (string assemblyName, string regex, string extensionName) {
            var asmName = assemblyName;

            // A null or empty assembly name falls back to the entry assembly's simple name.
            if (string.IsNullOrEmpty (asmName)) {
                asmName = Assembly.GetEntryAssembly ().GetName ().Name;
            }

            // Only assemblies already loaded into the current AppDomain are searched. If none has
            // this name, the sequence is empty.
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies ().FirstOrDefault (a => a.GetName ().Name == asmName);
            if (assembly == null) yield break;

            // Try to use resource assembly 

            var normalizedRegex = regex.Replace ('\\', '.').Replace ('/', '.').Trim (new char[] { '.' });
            // Backslashes and slashes in the path become dots, and outer dots are trimmed, so
            // /Images\Icons/ becomes Images.Icons. A blank result leaves just the assembly name.
            string resourceAsmNameExt;
            if (!string.IsNullOrWhiteSpace (normalizedRegex)) {
                resourceAsmNameExt = asmName + ResourceStringDecoder.GetString (508184800) + normalizedRegex;
            } else {
                resourceAsmNameExt = asmName;
            }

            var resourceAsmNameSb = resourceAsmNameExt;
            var r = new Regex (ResourceStringDecoder.GetString (508045499) + resourceAsmNameSb.Replace (ResourceStringDecoder.GetString (508184800), ResourceStringDecoder.GetString (508045445)) + ResourceStringDecoder.GetString (508045454) + extensionName + ResourceStringDecoder.GetString (508046176), RegexOptions.IgnoreCase);

            var resourceNames = assembly.GetManifestResourceNames ();
            // Each match is yielded with a factory that opens a fresh manifest stream on every
            // call, plus a null Uri. Nothing here disposes those streams.
            foreach (var entry in resourceNames.Where (n => {
                    return r.IsMatch (n);
                })
                    .Select (resNs => {
                        return (Open: new Func<Stream> (() => assembly.GetManifestResourceStream (resNs)), Uri: (Uri)null);
                    })) {
                yield return entry;
            }

            var resourceFileName = asmName + ResourceStringDecoder.GetString (508046185);
            // The second phase runs only if some manifest name ends with .g.resources. It reads
            // the resources file named from the assembly name plus a fixed suffix.
            if (resourceNames.Any (name => name.EndsWith (".g.resources", StringComparison.InvariantCultureIgnoreCase)))
            {
                // This is read only for its side effect: touching PackUriHelper runs its static
                // setup, which registers the pack URI scheme with System.Uri.
                _ = PackUriHelper.UriSchemePack;

                // This pattern leaves out the assembly name. It uses the path alone, or only the
                // extension when the path is empty.
                if (!string.IsNullOrEmpty (normalizedRegex)) {
                    r = new Regex (ResourceStringDecoder.GetString (508045499) + normalizedRegex.Replace (ResourceStringDecoder.GetString (508184800), ResourceStringDecoder.GetString (508045445)) + ResourceStringDecoder.GetString (508045454) + extensionName + ResourceStringDecoder.GetString (508046176), RegexOptions.IgnoreCase);
                } else {
                    r = new Regex (ResourceStringDecoder.GetString (508046204) + extensionName + ResourceStringDecoder.GetString (508046176), RegexOptions.IgnoreCase);
                }

                using (var stream = assembly.GetManifestResourceStream (resourceFileName)) {
                    using (var reader = new ResourceReader (stream)) {
                        using (var enr = reader.Cast<DictionaryEntry> ().Select (v => v.Key.ToString ()).GetEnumerator ()) {
                            while (enr.MoveNext ()) {
                                var key = enr.Current;

                                // Keys are unescaped and their slashes turned into dots before
                                // matching, so images/my%20icon.png is tested as images.my
                                // icon.png.
                                if (r.IsMatch (Uri.UnescapeDataString (key).Replace ('/', '.'))) {
                                    reader.GetResourceData (key, out var rtype, out var value);

                                    // Entries of four bytes or fewer are skipped. A 10-byte value
                                    // becomes a stream over bytes 4 to 9, which is six bytes long.
                                    if (value.Length > 4) {
                                        // Skip the 4-byte header
                                        var streamSource = new Func<Stream> (() => new MemoryStream (value, 4, value.Length - 4));
                                        // The Uri uses the key as stored, still escaped, not the
                                        // unescaped form that was matched.
                                        var uri = new Uri (ResourceStringDecoder.GetString (508046157) + asmName + ResourceStringDecoder.GetString (508046123) + key, UriKind.Absolute);

                                        // Every call to Open returns a new MemoryStream over the
                                        // same bytes, so each starts at position 0 and disposing
                                        // one does not affect later calls.
                                        yield return (streamSource, uri);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public static IEnumerable<Stream> GetDecompressedStream (string suffix) {
            var nameExec = Assembly.GetExecutingAssembly ().GetName ().Name;
            // defaultPrefix is kept when none of the substring tests below matches. The first test
            // that matches wins, and several tests map to the same prefix.
            var name = defaultPrefix;

            if (nameExec.ToLower ().IndexOf (ResourceStringDecoder.GetString (508046141)) > -1) {
                name = ResourceStringDecoder.GetString (508046103);
            } else if (nameExec.ToLower ().IndexOf (ResourceStringDecoder.GetString (508046331)) > -1) {
                name = ResourceStringDecoder.GetString (508046283);
            } else if (nameExec.ToLower ().IndexOf (ResourceStringDecoder.GetString (508046256)) > -1) {
                name = ResourceStringDecoder.GetString (508046208);
            } else if (nameExec.ToLower ().IndexOf (ResourceStringDecoder.GetString (508045925)) > -1) {
                name = ResourceStringDecoder.GetString (508045937);
            } else if (nameExec.ToLower ().IndexOf (ResourceStringDecoder.GetString (508179917)) > -1) {
                name = ResourceStringDecoder.GetString (508045937);
            } else if (nameExec.ToLower ().IndexOf (ResourceStringDecoder.GetString (508194720)) > -1) {
                name = ResourceStringDecoder.GetString (508045900);
            } else if (nameExec.ToLower ().IndexOf (ResourceStringDecoder.GetString (508045872)) > -1) {
                name = ResourceStringDecoder.GetString (508045884);
            } else if (nameExec.ToLower ().IndexOf (ResourceStringDecoder.GetString (508045854)) > -1) {
                name = ResourceStringDecoder.GetString (508045937);
            }

            var resourceAsmNameSb = name;

            var assemblyRes = GetCurrentAssembly ();

            // This pattern is built the same way as the first pattern in EnumerateEntries, with
            // the chosen prefix in place of the assembly name and suffix in place of the
            // extension.
            var r2 = new Regex (ResourceStringDecoder.GetString (508045499) + resourceAsmNameSb.Replace (ResourceStringDecoder.GetString (508184800), ResourceStringDecoder.GetString (508045445)) + ResourceStringDecoder.GetString (508045454) + suffix + ResourceStringDecoder.GetString (508046176), RegexOptions.IgnoreCase);

            foreach (var resNs in assemblyRes.GetManifestResourceNames ().Where (n => {
                         return r2.IsMatch (n);
                     })) {
                using (var zippedStream = assemblyRes.GetManifestResourceStream (resNs))
                using (var zipStream = new System.IO.Compression.GZipStream (zippedStream, System.IO.Compression.CompressionMode.Decompress))
                using (var unzippedStream = new MemoryStream ()) {
                    // The whole decompressed payload is buffered. The yielded stream wraps its own
                    // byte array, so it stays usable after the source streams are disposed when
                    // iteration moves on.
                    zipStream.CopyTo (unzippedStream);
                    byte[] unzippedBytes = unzippedStream.ToArray ();

                    yield return new MemoryStream (unzippedBytes);
                }
            }
        }
    }
}
