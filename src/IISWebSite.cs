namespace MelvoTro
{
    /// <summary>
    /// One IIS web site as ServiceInstaller.getIISSites reads it from the metabase.
    /// </summary>
    public class IISWebSite
    {
        public int Port;
        public string Name;
        /// <summary>The site's metabase path, e.g. "IIS://localhost/W3SVC/1".</summary>
        public string Path;
        /// <summary>The numeric site id that keys the registry entries.</summary>
        public int Index;
        /// <summary>The home folder of the site's Root virtual directory.</summary>
        public string Home;
    }
}
