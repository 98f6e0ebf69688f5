/// <summary>
/// Resolves session services from a list of ready objects and Func&lt;IDocumentSession, T&gt;
/// factories; Get and GetAll replace each factory they reach with its result. Create builds child
/// scopes from the parent's OriginalServices rather than its resolved list, so children run
/// factories anew, and it tracks them by name only through weak references. Open sets the active
/// document, and Dispose disposes and clears it.
/// </summary>
internal sealed class ServiceScope : EventSource, IDocumentSession, Settings, System.IDisposable {
    private readonly System.Collections.Generic.IEnumerable<object> _originalServices;
    private readonly System.Collections.Generic.List<object> _services;
    private readonly uA _security;
    private readonly IDocumentSession _parent;
    private readonly IHtmlDocument _creator;
    private readonly i _history;
    private readonly System.Collections.Generic.Dictionary<string, System.WeakReference<IDocumentSession>> _children;
    private IHtmlDocument _active;
    public ServiceScope(IObjectSource source = null) : this((source ?? dA.Z()).GetObjects(), uA.None) {
    }
    private ServiceScope(uA security) {
        this._services = new System.Collections.Generic.List<object>();
        _originalServices = this._services;
        this._security = security;
        this._children = new System.Collections.Generic.Dictionary<string, System.WeakReference<IDocumentSession>>();
    }
    internal ServiceScope(System.Collections.Generic.IEnumerable<object> services, uA security) : this(security) {
        this._services.AddRange(services);
        _originalServices = services;
        // Runs during construction. In a child scope it runs before _parent and _creator are
        // assigned, so a factory for i sees Parent and Creator as null.
        this._history = Get<i>();
    }
    internal ServiceScope(IDocumentSession parent, uA security) : this(parent.OriginalServices, security) {
        this._parent = parent;
        // Records the parent's active document at creation time only.
        this._creator = this._parent.Active;
    }
    public IHtmlDocument Active {
        get {
            return this._active;
        }
    }
    public void Open(IHtmlDocument document) {
        this._active = document;
    }
    public IHtmlDocument Creator {
        get {
            return this._creator;
        }
    }
    public System.Collections.Generic.IEnumerable<object> OriginalServices {
        get {
            return _originalServices;
        }
    }
    public StyleHost Current {
        get {
            return Active?.g;
        }
    }
    public IDocumentSession Parent {
        get {
            return this._parent;
        }
    }
    public i SessionHistory {
        get {
            return this._history;
        }
    }
    public uA Security {
        get {
            return this._security;
        }
    }
    public T Get<T>() where T : class {
        // Instantiate lazy items and replace them by the instance
        for (int i = 0, l = this._services.Count; i < l; i++) {
            var item = this._services[i];

            if (!(item is T service)) {
                if (!(item is System.Func<IDocumentSession, T> factory)) {
                    continue;
                }

                // The result is stored back so that later calls reuse it. A factory that yields
                // null returns null this time, and its slot is skipped afterward.
                service = factory(this);
                this._services[i] = service;
            }

            return service;
        }

        return default(T);
    }
    public System.Collections.Generic.IEnumerable<T> GetAll<T>() where T : class {
        // The count is fixed at the start, and factories run only as the caller enumerates; a null
        // from a factory is yielded as null.
        int count = this._services.Count;
        for (int index = 0; index < count; index++) {
            object item = this._services[index];
            T service = item as T;

            if (service == null) {
                System.Func<IDocumentSession, T> factory = item as System.Func<IDocumentSession, T>;
                if (factory == null) {
                    continue;
                }

                service = factory(this);
                this._services[index] = service;
            }

            yield return service;
        }
    }
    public IDocumentSession Create(string name, uA security) {
        ServiceScope context = new ServiceScope(this, security);
        if (!string.IsNullOrEmpty(name)) {
            // Reusing a name replaces the earlier entry, and the weak reference does not keep the
            // child alive.
            this._children[name] = new System.WeakReference<IDocumentSession>(context);
        }
        return context;
    }
    public IDocumentSession Remove2(string name) {
        IDocumentSession context = null;
        System.WeakReference<IDocumentSession> reference;
        // Only looks the child up and leaves the entry in place; returns null for an empty name,
        // an unknown name or a collected child.
        if (!string.IsNullOrEmpty(name) && this._children.TryGetValue(name, out reference)) {
            reference.TryGetTarget(out context);
        }
        return context;
    }
    public static IDocumentSession New(IObjectSource source) {
        if (source == null) {
            source = dA.Z();
        }
        return new ServiceScope(source.GetObjects(), uA.None);
    }
    public static IDocumentSession HasHandler<TService>(TService instance) {
        return new ServiceScope(xA.Z<TService>(dA.Z(), instance).GetObjects(), uA.None);
    }
    void System.IDisposable.Dispose() {
        // Disposes only the active document, not the services.
        Active?.Dispose();
        Open(null);
    }
}
