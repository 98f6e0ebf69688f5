/*
 * Builds a font list once, on first use, by scanning directories chosen by platform at type
 * initialization. Embedded compressed fonts are added when certain families are missing. The lazy
 * value uses ExecutionAndPublication, so concurrent first callers wait for one scan and share its
 * result.
 */
using System.Linq;

internal static class ResourceCatalog {
    private static readonly string[] windowsPaths = {
        ResourceStringDecoder.GetString(508045758),
        ResourceStringDecoder.GetString(508045718),
        ResourceStringDecoder.GetString(508045430),
        ResourceStringDecoder.GetString(508045396),
        ResourceStringDecoder.GetString(508045360)
    };
    private static readonly string[] unixPaths = {ResourceStringDecoder.GetString(508045332), ResourceStringDecoder.GetString(508045553), ResourceStringDecoder.GetString(508045511)};

    private static readonly System.Lazy<System.Collections.Generic.IReadOnlyList<FontFile2>> resources =
        new System.Lazy<System.Collections.Generic.IReadOnlyList<FontFile2>>(
            () => {
                // Every font from every directory is flattened into one mutable list so fallbacks
                // can be appended.
                var fonts = (from path
                                  in GetResourcePaths()
                              from found in FontFile2.LoadDirectory(path, true)
                              select found).ToList();
                // If no font has this family name, compared case-insensitively, one embedded font
                // is loaded, marked bold and added.
                if (!fonts.Any(candidate => string.Equals(candidate.GetFamilyName(), ResourceStringDecoder.GetString(508046825), System.StringComparison.OrdinalIgnoreCase))) {
                    var font = FontFile2.Load(() => PrivovanSoft.Common.ResourceUtils.GetDecompressedStream(ResourceStringDecoder.GetString(508045582)), null, false);
                    font.SetBold(true);
                    fonts.Add(font);
                }

                // If the second family is present, the list is returned here and the four
                // fallbacks below are skipped.
                if (fonts.Any(candidate => string.Equals(candidate.GetFamilyName(), ResourceStringDecoder.GetString(508045599), System.StringComparison.OrdinalIgnoreCase)))
                    return fonts.AsReadOnly();
                var fallback = FontFile2.Load(() => PrivovanSoft.Common.ResourceUtils.GetDecompressedStream(ResourceStringDecoder.GetString(508045803)), null, false);
                fallback.SetBold(true);
                fonts.Add(fallback);
                fallback = FontFile2.Load(() => PrivovanSoft.Common.ResourceUtils.GetDecompressedStream(ResourceStringDecoder.GetString(508045818)), null, false);
                fallback.SetBold(true);
                fonts.Add(fallback);
                fallback = FontFile2.Load(() => PrivovanSoft.Common.ResourceUtils.GetDecompressedStream(ResourceStringDecoder.GetString(508045774)), null, false);
                fallback.SetBold(true);
                fonts.Add(fallback);
                fallback = FontFile2.Load(() => PrivovanSoft.Common.ResourceUtils.GetDecompressedStream(ResourceStringDecoder.GetString(508045736)), null, false);
                fallback.SetBold(true);
                fonts.Add(fallback);
                return fonts.AsReadOnly();
            }, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

    /// <summary>
    /// Static initializers run in textual order, so this field is set after resources. That works
    /// only because the lazy factory runs on a later call.
    /// </summary>
    private static readonly System.Collections.Generic.IEnumerable<string> resourcePaths =
        IsWindows() ? windowsPaths :
        IsUnix() ? unixPaths :
        new[] {System.IO.Path.Combine(System.Environment.GetEnvironmentVariable(ResourceStringDecoder.GetString(508045534)), ResourceStringDecoder.GetString(508045487))};

    /// <summary>
    /// The first call runs the scan; later calls return the same read-only list.
    /// </summary>
    public static System.Collections.Generic.IReadOnlyList<FontFile2> GetResources() => resources.Value;

    public static bool IsWindows() {
        // Platform values 4 (PlatformID.Unix) and 128 give true, and resourcePaths picks
        // windowsPaths on this test before trying IsUnix.
        int platform = (int)System.Environment.OSVersion.Platform;
        return platform == 4 || platform == 128;
    }

    public static bool IsUnix() {
        int platform = (int)System.Environment.OSVersion.Platform;
        // Values 6 (PlatformID.MacOSX) and 128 give true, but 128 never reaches this check in
        // resourcePaths because IsWindows matches it first.
        return platform == 6 || platform == 128;
    }

    public static System.Collections.Generic.IEnumerable<string> GetResourcePaths() => resourcePaths;
}
