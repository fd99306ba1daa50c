using System;
using System.Runtime.InteropServices;
namespace BelriVel.ETools
{
    /// <summary>Login personality.</summary>
    public unsafe struct EUser
    {
        /// <summary>Login user.</summary>
        public fixed char Name[32];
    }

    /// <summary>ESys connection parameters.</summary>
    public unsafe struct EConnParams
    {
        /// <summary>ESys server.</summary>
        public fixed char Server[32];

        /// <summary>ESys database.</summary>
        public fixed char Database[32];
    }

    /// <summary>Licensee base object; ConnParams starts 32 bytes in.</summary>
    public unsafe struct ELicensee
    {
        /// <summary>Licensee name; empty when there is none.</summary>
        public fixed char Name[16];

        /// <summary>The licensee's ESys connection.</summary>
        public EConnParams ConnParams;
    }

    /// <summary>Unmanaged session manager behind ESAELogin.</summary>
    public struct ESessionMgr
    {
        /// <summary>Login personality.</summary>
        public EUser User;

        /// <summary>Licensee base object.</summary>
        public ELicensee Licensee;

        /// <summary>Nonzero for an integrated login.</summary>
        public int Integrated;
    }

    /// <summary>Unmanaged calls of the session manager.</summary>
    internal static unsafe class InteropSys
    {
        /// <summary>Allocates size bytes of unmanaged memory.</summary>
        public static void* @new(uint size)
        {
            return (void*)Marshal.AllocHGlobal((int)size);
        }

        /// <summary>Frees memory from @new.</summary>
        public static void delete(void* ptr)
        {
            Marshal.FreeHGlobal((IntPtr)ptr);
        }

        /// <summary>Constructs a manager in place.</summary>
        public static ESessionMgr* ESessionMgr_new(ESessionMgr* mgr)
        {
            *mgr = default;
            return mgr;
        }

        /// <summary>Reads the login from the environment; 1 when a value does not fit, else 0.</summary>
        public static int ESessionMgr_Initialize(ESessionMgr* mgr)
        {
            string user = Environment.GetEnvironmentVariable("ESYS_USER");
            mgr->Integrated = user == null ? 1 : 0;
            bool fits = Copy(user ?? Environment.UserName, mgr->User.Name, 32)
                && Copy(Environment.GetEnvironmentVariable("ESYS_LICENSEE"), mgr->Licensee.Name, 16)
                && Copy(Environment.GetEnvironmentVariable("ESYS_SERVER"), mgr->Licensee.ConnParams.Server, 32)
                && Copy(Environment.GetEnvironmentVariable("ESYS_DATABASE"), mgr->Licensee.ConnParams.Database, 32);
            return fits ? 0 : 1;
        }

        /// <summary>True for an integrated login.</summary>
        public static bool ESessionMgr_IsLoginIntegrated(ESessionMgr* mgr)
        {
            return mgr->Integrated != 0;
        }

        /// <summary>Wipes the manager before delete frees it.</summary>
        public static void ESessionMgr_Destroy(ESessionMgr* mgr)
        {
            *mgr = default;
        }

        /// <summary>Copies value (null as empty) NUL-terminated into a field; false when it does not fit.</summary>
        private static bool Copy(string value, char* field, int size)
        {
            value ??= "";
            if (value.Length >= size)
                return false;

            value.AsSpan().CopyTo(new Span<char>(field, size));
            field[value.Length] = '\0';
            return true;
        }
    }
}
