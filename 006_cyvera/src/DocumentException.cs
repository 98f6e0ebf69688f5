/*
 * Exception whose only constructor passes a fixed resource message and null to EJ.
 */
using System.Runtime.Serialization;

internal sealed class DocumentException : EJ, ISerializable {
    internal DocumentException() : base(ResourceStringDecoder.GetString(508451968), null)
    {
        return;
    }
}
