// Stand-in for the framework's System.Management (WMI) away from Windows: Mono's build throws
// NotImplementedException from ConnectionOptions. It holds only what UpdaterServiceUtility calls and
// what its callers read back: the options and path of a scope. It connects to nothing.
namespace System.Management
{
    using System.Collections.Specialized;

    public class ConnectionOptions
    {
        public bool EnablePrivileges { get; set; }

        public ManagementNamedValueCollection Context { get; } = new ManagementNamedValueCollection();
    }

    public class ManagementNamedValueCollection : NameObjectCollectionBase
    {
        public object this[string name] => this.BaseGet(name);

        public void Add(string name, object value)
        {
            this.BaseAdd(name, value);
        }
    }

    public class ManagementPath
    {
        public ManagementPath(string path)
        {
            this.Path = path;
        }

        public string Path { get; set; }
    }

    public class ManagementScope
    {
        public ManagementScope(string path, ConnectionOptions options)
        {
            this.Path = new ManagementPath(path);
            this.Options = options;
        }

        public ManagementPath Path { get; set; }

        public ConnectionOptions Options { get; set; }
    }
}
