// Stand-in for the InterAct MobileCop "PcmCom" COM component (Windows only), with just the
// members that 021's InterActScanner calls. No swipe pad stands behind it: the applet takes the
// subscription and never posts a swipe, and it is not COM-registered, so the provider stays off.
namespace PcmCom
{
    public interface IPcmAppletEventHandler
    {
        void OnDelete(string url, string id);

        void OnGet(string url, string id);

        void OnPost(string url, string id, int size);

        void OnPut(string url, string id, int size);

        void OnResponse(int status, string reason, string id, int len);
    }

    public interface IPcmApplet
    {
        void Initialize(string appletName);

        void RegisterEventHandler(IPcmAppletEventHandler handler, int flags);

        void RevokeEventHandler();

        void Post(string url, string data);

        object ReadData(int type, string id);

        void Uninitialize();
    }

    public class PcmAppletClass : IPcmApplet
    {
        private IPcmAppletEventHandler _Handler;

        public void Initialize(string appletName)
        {
        }

        public void RegisterEventHandler(IPcmAppletEventHandler handler, int flags)
        {
            _Handler = handler;
        }

        public void RevokeEventHandler()
        {
            _Handler = null;
        }

        public void Post(string url, string data)
        {
        }

        public object ReadData(int type, string id)
        {
            return null;
        }

        public void Uninitialize()
        {
        }
    }
}
