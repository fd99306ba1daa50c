using System;
using BelriVel.EInterfaces;
namespace BelriVel.ETools
{
    /// <summary>
    /// This is the implementation of the login object.  It communicates
    /// with the parent ESessionMgr object.  Note: this is an object
    /// you instantiate and your client becomes the 'parent'.
    /// This object's unmanaged implementation class name is ESessionMgr.
    /// </summary>
    public partial class ESAELogin : IELogin, IDisposable
    {

        #region Private data properties

        protected unsafe ESessionMgr* m_Mgr; //!< C++ object to control a login

        protected unsafe EUser* m_User; //!< Login personality

        protected unsafe ELicensee* m_Licensee; //!< Licensee base object

        #endregion



        #region Constructor

        /// <summary>
        /// Construction for licensee login object.
        /// </summary>
        public unsafe ESAELogin()
        {
            this.m_Mgr = null;
            this.m_User = null;
            this.m_Licensee = null;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Releases the unmanaged session manager
        /// </summary>
        private unsafe void ReleaseManager()
        {
            if (this.m_Mgr != null)
            {
                ESessionMgr *ptr = this.m_Mgr;
                InteropSys.ESessionMgr_Destroy(ptr);

                // Destroy runs before delete so the native object can tear down its state while
                // its memory is still valid; the order must not be reversed.
                InteropSys.delete(ptr);
                // Clearing the pointer makes a second Dispose a no-op instead of a double free.
                this.m_Mgr = null;
                this.m_User = null;
                this.m_Licensee = null;
            }
        }

        /// <summary>
        /// Initialize object
        /// </summary>
        /// <returns>False on error</returns>
        public unsafe virtual bool Initialize()
        {
            ESessionMgr *ptr;

            if (this.m_Mgr == null)
            {
                // The native object is allocated here with a fixed size of 240 bytes and then
                // constructed in place, so this size must cover the native class.
                ESessionMgr *memory = (ESessionMgr *)InteropSys.@new(240U);
                try
                {
                    if (memory != null)
                        ptr = InteropSys.ESessionMgr_new(memory);
                    else
                        ptr = null;

                }
                catch
                {
                    // If the native constructor throws, the raw allocation is freed here so it
                    // does not leak, and the exception still reaches the caller.
                    InteropSys.delete(memory);
                    throw;
                }
                this.m_Mgr = ptr;

                // Initialize reports success only when the native call returns zero; a failed
                // manager is released so that a retry initializes a new one.
                if (InteropSys.ESessionMgr_Initialize(ptr) != 0)
                {
                    this.ReleaseManager();
                    return false;
                }

                // The user and licensee are the manager's; an empty licensee name means none.
                this.m_User = &ptr->User;
                this.m_Licensee = ptr->Licensee.Name[0] != 0 ? &ptr->Licensee : null;
                return true;
            }
            // A repeat call leaves the existing manager alone and reports success.
            return true;
        }

        /// <summary>
        /// Simple integrated login check
        /// </summary>
        /// <returns>True if the login is integrated</returns>
        public unsafe virtual bool IsLoginIntegrated()
        {
            // Call Initialize first; before that the manager pointer is null.
            return InteropSys.ESessionMgr_IsLoginIntegrated(this.m_Mgr);
        }

        /// <summary>
        /// Licensee found
        /// </summary>
        /// <returns></returns>
        public unsafe virtual bool HasLicensee()
        {
            if (this.m_Licensee == null)
                return false;

            return true;
        }

        /// <summary>
        /// Licensee data struct
        /// </summary>
        /// <returns></returns>
        public unsafe virtual ESAEConnParams GetESysConnParams()
        {
            ESAEConnParams connParams = new ESAEConnParams();

            if (this.HasLicensee())
            {
                // The connection parameters are read from a fixed offset of 32 bytes into the
                // native licensee object; that offset must match the native layout. Without a
                // licensee the caller gets default parameters.
                Setup(connParams, &this.m_Licensee->ConnParams);
            }
            return connParams;
        }

        /// <summary>
        /// Copies the native connection parameters into connParams
        /// </summary>
        protected static unsafe void Setup(ESAEConnParams connParams, EConnParams* native)
        {
            connParams.Server = new string(native->Server);
            connParams.Database = new string(native->Database);
        }

        /// <summary>
        /// Private data for ESysSessionMgr
        /// </summary>
        /// <returns></returns>
        public unsafe virtual void* GetPrivateData()
        {
            return this.m_User;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose frees the native manager; no finalizer is shown here.
            if (disposing)
                this.ReleaseManager();
        }

        #endregion


        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
