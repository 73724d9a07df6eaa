// Stand-in for Unity's web requests (UnityEngine.Networking) and its Android bridge
// (AndroidJavaClass, AndroidJavaObject). The GET is real; the device is this machine: the default
// Locale comes from its culture (English when it has none) and android_id is a stable id made from
// its host name.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly string url;

        private UnityWebRequest(string url) => this.url = url;

        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public AsyncOperation SendWebRequest() => new AsyncOperation(Send());

        /// <summary>
        /// Dispose releases nothing here, unlike Unity, where it frees the request's native
        /// resources.
        /// </summary>
        public void Dispose() { }

        private async Task Send()
        {
            try
            {
                using HttpResponseMessage reply = await client.GetAsync(url);
                downloadHandler.text = await reply.Content.ReadAsStringAsync();
                isHttpError = (int)reply.StatusCode >= 400;
                if (isHttpError) error = "HTTP/1.1 " + (int)reply.StatusCode + " " + reply.ReasonPhrase;
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e is HttpRequestException { HttpRequestError: HttpRequestError.NameResolutionError } ? "Cannot resolve destination host" : "Cannot connect to destination host";
            }
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }
}

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;

        public AndroidJavaObject(string className) => this.className = className;

        /// <summary>
        /// No Java runs: Device picks a fixed answer by class and member name, and any other member
        /// throws, whereas Unity calls the Java method through JNI.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) => (T)Device(className + "." + methodName, args);

        public void Dispose() { }

        private static object Device(string member, object[] args)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            switch (member)
            {
                case "java.util.Locale.getDefault": return new AndroidJavaObject("java.util.Locale");
                case "java.util.Locale.getCountry": return culture.Name.Contains('-') ? new RegionInfo(culture.Name).TwoLetterISORegionName : "";
                case "java.util.Locale.getLanguage": return culture.Name == "" ? "en" : culture.TwoLetterISOLanguageName;
                case "com.unity3d.player.UnityPlayer.currentActivity": return new AndroidJavaObject("android.app.Activity");
                case "android.app.Activity.getContentResolver": return new AndroidJavaObject("android.content.ContentResolver");
                case "android.provider.Settings$Secure.getString":
                    return (string)args[1] == "android_id" ? Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName)))[..16].ToLowerInvariant() : null;
                default: throw new InvalidOperationException("No Java member " + member + " on this device");
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => Call<T>(fieldName);
    }
}
