/*
 * Loads resources embedded in the executing assembly. The first three methods work out a
 * resource-name prefix from substrings of the lower-cased assembly name, then look up
 * "prefix.name" or a variant of it. GetEmbeddedStream returns the raw manifest stream.
 * GetDecompressedStream and GetStreamFactory gunzip the whole resource into memory first.
 * EnumerateStreams and EnumerateEntries select resources by a regex over their full manifest
 * names, and both produce results lazily as the caller iterates.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.IO.Compression;

namespace PrivovanSoft.Common
{
    internal static class ResourceUtils
    {
        /// <summary>
        /// Prefix used when the assembly name contains none of the checked substrings.
        /// </summary>
        private const string defaultPrefix = "PrivovanSoft";

        /// <summary>
        /// Every lookup in this class goes to the assembly that contains ResourceUtils, not to the
        /// caller's assembly.
        /// </summary>
        private static System.Reflection.Assembly GetCurrentAssembly()
        {
            //This code to determine the correct project to get the correct assembly in dll
            return Assembly.GetExecutingAssembly();
        }

        public static System.IO.Stream GetEmbeddedStream(string resourceName)
        {
            Assembly currentAssembly = Assembly.GetExecutingAssembly();

            String[] names = currentAssembly.GetManifestResourceNames();

            // The checks run top to bottom and the first match returns, so each "dll.*" test must
            // come before its shorter form. For example, "mylib.dll.csharp" also contains
            // "csharp": here it resolves to "PrivovanSoft.Csharp.x", but the plain "csharp" branch
            // would give "_x".
            if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("dll.csharp") > -1)
                return ResourceUtils.GetCurrentAssembly().GetManifestResourceStream("PrivovanSoft.Csharp" + "." + resourceName);

            if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("dll.netcore") > -1)
                return ResourceUtils.GetCurrentAssembly().GetManifestResourceStream("PrivovanSoft.NetCore" + "." + resourceName);

            if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("dll.vb") > -1)
                return ResourceUtils.GetCurrentAssembly().GetManifestResourceStream("PrivovanSoft.VB" + "." + resourceName);

            if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("dll.monoforandroid") > -1)
                return ResourceUtils.GetCurrentAssembly().GetManifestResourceStream("_" + resourceName);


            // Assembly names without the "dll." part land here. The csharp and monoforandroid
            // branches use a "_" prefix with no dot.
            if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("csharp") > -1)
                return ResourceUtils.GetCurrentAssembly().GetManifestResourceStream("_" + resourceName);

            if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("netcore") > -1)
                return ResourceUtils.GetCurrentAssembly().GetManifestResourceStream("PrivovanSoft.NetCore" + "." + resourceName);

            if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("vb") > -1)
                return ResourceUtils.GetCurrentAssembly().GetManifestResourceStream("PrivovanSoft.VB" + "." + resourceName);

            if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("monoforandroid") > -1)
                return ResourceUtils.GetCurrentAssembly().GetManifestResourceStream("" + "_" + resourceName);


            // GetManifestResourceStream returns null when no resource has this exact name, so
            // callers can receive null.
            return ResourceUtils.GetCurrentAssembly().GetManifestResourceStream(defaultPrefix + "." + resourceName);
        }

        //A method to get a resource from a gz file.
        public static System.IO.Stream GetDecompressedStream(string resourceName)
        {
            // This uses the same order of checks as GetEmbeddedStream. The empty-prefix branches
            // differ, though: the name requested becomes "." + resourceName rather than "_" +
            // resourceName.
            string prefix = defaultPrefix;

            if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("dll.csharp") > -1)
                prefix = "PrivovanSoft.Csharp";
            else if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("dll.netcore") > -1)
                prefix = "PrivovanSoft.NetCore";
            else if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("dll.vb") > -1)
                prefix = "PrivovanSoft.VB";
            else if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("dll.monoforandroid") > -1)
                prefix = "";

            else if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("csharp") > -1)
                prefix = "";
            else if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("netcore") > -1)
                prefix = "PrivovanSoft.NetCore";
            else if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("vb") > -1)
                prefix = "PrivovanSoft.VB";
            else if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("monoforandroid") > -1)
                prefix = "";

            // The resource is expected to be gzip data. The source, gzip and buffer streams are
            // all disposed before the caller sees the result.
            using (Stream gzipStream = GetCurrentAssembly().GetManifestResourceStream(prefix + "." + resourceName))
            using (GZipStream serializationStream = new GZipStream(gzipStream, CompressionMode.Decompress))
            using (var memoryStream = new MemoryStream())
            {
                serializationStream.CopyTo(memoryStream);
                // The result is a new stream over a copy of the bytes, positioned at 0. It stays
                // readable after the using blocks dispose memoryStream.
                return new MemoryStream(memoryStream.ToArray());
            }
        }

        /// <summary>
        /// The method is lazy, so no resource is read until the caller advances the enumeration.
        /// The regex is unanchored: "\.gz$" must be written explicitly to match on the suffix only.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Stream> EnumerateStreams(string resourceNameQuery)
        {
            var myAssembly = GetCurrentAssembly();
            var query = new System.Text.RegularExpressions.Regex(resourceNameQuery);

            foreach (string resourceName in myAssembly.GetManifestResourceNames().Where(x => query.IsMatch(x)))
            {
                using (Stream gzipStream = myAssembly.GetManifestResourceStream(resourceName))
                using (GZipStream serializationStream = new GZipStream(gzipStream, CompressionMode.Decompress))
                using (var destStream = new MemoryStream())
                {
                    serializationStream.CopyTo(destStream);
                    MemoryStream compressed = new MemoryStream(destStream.ToArray());
                    // The caller owns each yielded stream. destStream is disposed only when
                    // iteration moves past this item, and that does not affect the separate copy.
                    yield return compressed;
                }
            }
        }

        // A method to get a resource as a function that returns a stream.
        public static Func<Stream> GetStreamFactory(string resourceName)
        {
            // This chooses the same prefix as GetDecompressedStream and decompresses eagerly,
            // once, before returning.
            string prefix = defaultPrefix;

            if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("dll.csharp") > -1)
                prefix = "PrivovanSoft.Csharp";
            else if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("dll.netcore") > -1)
                prefix = "PrivovanSoft.NetCore";
            else if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("dll.vb") > -1)
                prefix = "PrivovanSoft.VB";
            else if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("dll.monoforandroid") > -1)
                prefix = "";

            else if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("csharp") > -1)
                prefix = "";
            else if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("netcore") > -1)
                prefix = "PrivovanSoft.NetCore";
            else if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("vb") > -1)
                prefix = "PrivovanSoft.VB";
            else if (Assembly.GetExecutingAssembly().GetName().Name.ToLower().IndexOf("monoforandroid") > -1)
                prefix = "";

            // Errors in name resolution or gzip decoding surface here, when the factory is
            // created, not when it is invoked.
            using (Stream gzipStream = GetCurrentAssembly().GetManifestResourceStream(prefix + "." + resourceName))
            using (GZipStream serializationStream = new GZipStream(gzipStream, CompressionMode.Decompress))
            using (var memoryStream = new MemoryStream())
            {
                serializationStream.CopyTo(memoryStream);
                byte[] decompressedBytes = memoryStream.ToArray();

                // Return a function that creates a new memory stream from the decompressed bytes when called.
                return () => new MemoryStream(decompressedBytes);
            }
        }

        /// <summary>
        /// Matching uses the full manifest name. fromFolder only trims the name to build the
        /// anchor. The yielded factories open the raw resource stream without decompressing it.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<(Func<Stream> resourceStream, Uri anchor)> EnumerateEntries(
             string resourceNameQuery, string relativeToForAnchor, string fromFolder)
        {
            var myAssembly = GetCurrentAssembly();
            AssemblyName currentAssemblyName = myAssembly.GetName();

            var query = new System.Text.RegularExpressions.Regex(resourceNameQuery);
            // The null-to-empty substitution lets IndexOf and Length run on a null folder.
            // IndexOf("") is 0, so an empty folder leaves local as the whole name.
            string fromFolderNotNull = fromFolder ?? string.Empty;

            var allNames = myAssembly.GetManifestResourceNames();
            // local is the part of the name after the first case-insensitive occurrence of
            // fromFolder. For "A.Docs.x.gz" with fromFolder "Docs.", the index is 2, 2+5=7, so
            // local is "x.gz". When fromFolder is absent, IndexOf gives -1 and the cut starts at
            // fromFolder.Length-1.
            var trending = allNames.Select(x => new
            {
                name = x,
                local = x.Substring(x.IndexOf(fromFolderNotNull, StringComparison.OrdinalIgnoreCase) + fromFolderNotNull.Length)
            });


            foreach (var resource in trending.Where(x => query.IsMatch(x.name)))
            {
                string anchor;
                // new Uri(relativeToForAnchor) requires an absolute URI and throws
                // UriFormatException otherwise. local is resolved against a synthetic localhost
                // base. If that base does not end in "/", its last segment is replaced by local.
                // The result is then expressed relative to relativeToForAnchor.
                if (!string.IsNullOrEmpty(relativeToForAnchor))
                    anchor = new Uri(
                            new Uri(
                                $"http://localhost/{currentAssemblyName.FullName}/{fromFolderNotNull}"),
                            resource.local)
                        .MakeRelativeUri(new Uri(relativeToForAnchor)).ToString();
                else
                    anchor = null;

                // Yield a function that returns a new stream instead of a stream itself
                yield return (() => myAssembly.GetManifestResourceStream(resource.name), anchor != null ? new Uri(anchor, UriKind.Relative) : null);
            }
        }
    }
}
