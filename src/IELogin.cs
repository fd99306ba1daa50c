namespace BelriVel.EInterfaces
{
    /// <summary>A licensee login.</summary>
    public unsafe interface IELogin
    {
        /// <summary>Initialize object; false on error.</summary>
        bool Initialize();

        /// <summary>True if the login is integrated.</summary>
        bool IsLoginIntegrated();

        /// <summary>True if a licensee was found.</summary>
        bool HasLicensee();

        /// <summary>The licensee's ESys connection parameters.</summary>
        ESAEConnParams GetESysConnParams();

        /// <summary>Private data of the session manager.</summary>
        void* GetPrivateData();
    }

    /// <summary>The licensee's ESys database connection.</summary>
    public class ESAEConnParams
    {
        /// <summary>ESys server; null until set.</summary>
        public string Server;

        /// <summary>ESys database; null until set.</summary>
        public string Database;
    }
}
