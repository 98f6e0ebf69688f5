/*
 * Token kinds with implicit values: Default is 0 and each later member is one higher. Koppa is
 * last, and SettingsHolder and ProcessState start with it.
 */
namespace Tokens {
    internal enum TokenKind
    {
        Default,

        Alpha,

        Beta,

        Gamma,

        Delta,

        Epsilon,

        Zeta,

        Eta,

        Theta,

        Iota,

        Kappa,

        Lambda,

        Mu,

        Nu,

        Xi,

        Omicron,

        Pi,

        Rho,

        Sigma,

        Tau,

        Upsilon,

        Phi,

        Chi,

        Psi,

        Omega,

        Aleph,

        Gimel,

        Daleth,

        He,

        Waw,

        Zayin,

        Heth,

        Teth,

        Yodh,

        Kaph,

        Lamedh,

        Mem,

        Nun,

        Samekh,

        Ayin,

        Pe,

        Sadhe,

        Qoph,

        Resh,

        Shin,

        Tav,

        Digamma,

        Sampi,

        /// <summary>
        /// Adding a member before Koppa shifts its numeric value.
        /// </summary>
        Koppa
    }
}
