/// <summary>
/// Its constructor only casts owner to Lm and calls Z(Fm.w) on it; an owner of any other type
/// throws InvalidCastException.
/// </summary>
internal sealed class ModeLockStub : oE {

    public ModeLockStub(am owner) {
        ((Lm)owner).Z(Fm.w);
    }
}
