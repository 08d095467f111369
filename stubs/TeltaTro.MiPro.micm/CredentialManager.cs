// STAND-IN: the host application's credential manager (a sign-in service) is not part of this
// library and is not rebuilt here. This plain stand-in only lets the library's requests run: it
// shows no dialog and signs nobody in, its Credentials start empty (a caller may add to them),
// and it hands out no proxy, so requests go direct.
using System;
using System.Net;

namespace TeltaTro.MiPro.micm
{
    public class CredentialManager
    {
        private static readonly CredentialManager _default = new CredentialManager();
        private readonly CredentialCache _credentials = new CredentialCache();

        public static CredentialManager DefaultCredentialManager
        {
            get { return _default; }
        }

        public CredentialCache Credentials
        {
            get { return _credentials; }
        }

        public IWebProxy Proxy
        {
            get { return null; }
        }

        public void Authenticate(IntPtr owner, Uri uri, int connectTimeoutSec, int requestTimeoutSec, bool interactive)
        {
        }
    }
}
