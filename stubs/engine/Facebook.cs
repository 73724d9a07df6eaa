// Stand-in for the Facebook SDK for Unity (Facebook.Unity, Facebook.MiniJSON): Init initialises at
// once and calls back; ActivateApp prints the app-activation report that the SDK would send, and
// refuses before Init, as the SDK does.
namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            if (!IsInitialized) throw new InvalidOperationException("FB.Init() has not been called");
            Console.WriteLine("facebook: app activated");
        }
    }
}

namespace Facebook.MiniJSON
{
    /// <summary>The namespace the script names; nothing of it is called.</summary>
    public static class Json { }
}
