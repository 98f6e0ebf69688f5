/*
 * Bundles fallback defaults, a locale token and a list of entries. The constructor gives each
 * field a starting value, so none is null.
 */
namespace Providers {
    using System.Collections;
    using Config.Options;
    using Tokens;

    internal class SettingsHolder {

        internal Defaults FallbackDefaults;

        internal TokenKind Locale;

        internal ArrayList Entries;

        #region constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        internal SettingsHolder() {
            this.FallbackDefaults = Defaults.RQVVott19;
            // Koppa is the last TokenKind member and also the starting Kind in ProcessState.
            this.Locale = TokenKind.Koppa;
            // The ArrayList is untyped, so callers must cast what they read from it.
            this.Entries = new ArrayList();
        }

        #endregion
    }
}
