// Stand-in for the Facebook SDK: no Facebook service is reachable here. Login always succeeds, and the
// Graph API answers with JSON describing what it received (query, method, field names, byte count).
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod { POST }

    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isGameShown);
    public delegate void FacebookDelegate(FBResult result);

    public class FBResult
    {
        public FBResult(string text) { Text = text; }

        public string Text { get; private set; }
        public string Error { get { return null; } }
    }

    public static class FB
    {
        public static bool IsLoggedIn { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity) { onInitComplete(); }

        public static void Login(string scope, FacebookDelegate callback)
        {
            IsLoggedIn = true;
            Debug.Log("Facebook: logged in with " + scope);
            callback(new FBResult(JsonSerializer.Serialize(new { scope })));
        }

        public static void Logout() { IsLoggedIn = false; }

        public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
        {
            string text = JsonSerializer.Serialize(new
            {
                query,
                method = method.ToString(),
                fields = formData.fields.Keys.Concat(formData.data.Keys).ToArray(),
                bytes = formData.data.Values.Sum(d => d.Length)
            });
            callback(new FBResult(text));
        }
    }
}
