/*
 * Element type that only passes Defaults2.E and the given name to BaseRequest.
 */
using System.Runtime;

internal sealed class ShapeElement3 : BaseRequest {
        public ShapeElement3(ContainerHandle handle, string name = null) : base(handle, Defaults2.E, name, default(ElementFlags))
        {
            return;
        }
}
