// Stand-in for the InterAct MobileCop "PcmCom" COM component (Windows only), with just the
// members that 021's InterActScanner calls. No swipe pad stands behind it: the class is not
// COM-registered (stubs/ole32 answers so for every class), so the provider stays off.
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

    // Declared as the interop assembly declares the COM class, so [IsComComponentRegistered] can
    // ask the (stand-in) COM registry for it; the class id is a placeholder.
    [System.Runtime.InteropServices.ComImport, System.Runtime.InteropServices.Guid("7D1C4A52-0B36-4E4C-9C43-5043D0C0A001")]
    public class PcmAppletClass : IPcmApplet
    {
        public virtual extern void Initialize(string appletName);

        public virtual extern void RegisterEventHandler(IPcmAppletEventHandler handler, int flags);

        public virtual extern void RevokeEventHandler();

        public virtual extern void Post(string url, string data);

        public virtual extern object ReadData(int type, string id);

        public virtual extern void Uninitialize();
    }
}
