// Stand-in for Xamarin.Auth: Account, a file-backed AccountStore, and OAuth2Authenticator running the authorisation-code flow.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Xamarin.Auth
{
    public partial class Account
    {
        public Account(string username, CookieContainer cookies) : this(username, null, cookies) { }

        public Account(string username, IDictionary<string, string> properties, CookieContainer cookies = null)
        {
            Username = username;
            Properties = properties != null ? new Dictionary<string, string>(properties) : new Dictionary<string, string>();
            Cookies = cookies ?? new CookieContainer();
        }

        public string Username { get; set; }
        public Dictionary<string, string> Properties { get; }
        public CookieContainer Cookies { get; }
    }

    public abstract partial class AccountStore
    {
        /// <summary>
        /// Returns the XML-file store below, so each account's properties, which hold the whole
        /// token response, are written to disk as plain XML. Xamarin.Auth's own store keeps
        /// accounts in the iOS keychain or an Android keystore instead.
        /// </summary>
        public static AccountStore Create() => new FileAccountStore();

        public abstract IEnumerable<Account> FindAccountsForService(string serviceId);
        public abstract void Save(Account account, string serviceId);
        public abstract void Delete(Account account, string serviceId);
    }

    // Keeps every account in one XML file in the app's data folder; cookies are written out one by one.
    partial class FileAccountStore : AccountStore
    {
        static readonly object Gate = new object();

        static string FilePath => Path.Combine(Plugins.DeviceFolder.Of("files"), "Xamarin.Auth.Accounts.xml");

        static XElement Load() => File.Exists(FilePath) ? XElement.Load(FilePath) : new XElement("accounts");

        static bool Matches(XElement element, string username, string serviceId) =>
            (string)element.Attribute("service") == serviceId && (string)element.Attribute("username") == username;

        public override IEnumerable<Account> FindAccountsForService(string serviceId)
        {
            lock (Gate)
                return Load().Elements("account").Where(a => (string)a.Attribute("service") == serviceId).Select(Read).ToList();
        }

        public override void Save(Account account, string serviceId)
        {
            lock (Gate)
            {
                var root = Load();
                root.Elements("account").Where(a => Matches(a, account.Username, serviceId)).Remove();
                root.Add(Write(account, serviceId));
                root.Save(FilePath);
            }
        }

        public override void Delete(Account account, string serviceId)
        {
            lock (Gate)
            {
                var root = Load();
                root.Elements("account").Where(a => Matches(a, account.Username, serviceId)).Remove();
                root.Save(FilePath);
            }
        }

        // CookieContainer.GetAllCookies exists on the runtime the app runs on, not in netstandard2.0's reference.
        static IEnumerable<Cookie> AllCookies(CookieContainer container) =>
            ((CookieCollection)typeof(CookieContainer).GetMethod("GetAllCookies").Invoke(container, null)).Cast<Cookie>();

        static XElement Write(Account account, string serviceId) =>
            new XElement("account",
                new XAttribute("service", serviceId),
                new XAttribute("username", account.Username ?? string.Empty),
                account.Properties.Select(p => new XElement("property", new XAttribute("key", p.Key), new XAttribute("value", p.Value ?? string.Empty))),
                AllCookies(account.Cookies).Select(c => new XElement("cookie",
                    new XAttribute("name", c.Name), new XAttribute("value", c.Value), new XAttribute("domain", c.Domain),
                    new XAttribute("path", c.Path), new XAttribute("secure", c.Secure), new XAttribute("httpOnly", c.HttpOnly),
                    new XAttribute("expires", c.Expires == DateTime.MinValue ? 0 : c.Expires.ToUniversalTime().Ticks))));

        static Account Read(XElement element)
        {
            var cookies = new CookieContainer();
            foreach (var c in element.Elements("cookie"))
            {
                var cookie = new Cookie((string)c.Attribute("name"), (string)c.Attribute("value"), (string)c.Attribute("path"), (string)c.Attribute("domain"))
                {
                    Secure = (bool)c.Attribute("secure"),
                    HttpOnly = (bool)c.Attribute("httpOnly"),
                };
                var expires = (long)c.Attribute("expires");
                if (expires != 0)
                    cookie.Expires = new DateTime(expires, DateTimeKind.Utc).ToLocalTime();
                cookies.Add(cookie);
            }
            var properties = element.Elements("property").ToDictionary(p => (string)p.Attribute("key"), p => (string)p.Attribute("value"));
            return new Account((string)element.Attribute("username"), properties, cookies);
        }
    }

    public delegate Task<string> GetUsernameAsyncFunc(IDictionary<string, string> accountProperties);

    public partial class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account) { Account = account; }

        public bool IsAuthenticated => Account != null;
        public Account Account { get; }
    }

    public partial class AuthenticatorErrorEventArgs : EventArgs
    {
        public AuthenticatorErrorEventArgs(string message, Exception exception = null)
        {
            Message = message;
            Exception = exception;
        }

        public string Message { get; }
        public Exception Exception { get; }
    }

    // The code flow: the UI shows GetInitialUrlAsync(); when it reaches the redirect URL, OnPageLoading exchanges the code.
    public partial class OAuth2Authenticator
    {
        readonly string state = Guid.NewGuid().ToString("N");
        readonly GetUsernameAsyncFunc getUsernameAsync;
        bool hasCompleted;

        /// <summary>
        /// isUsingNativeUI is ignored here. Xamarin.Auth uses it to choose the system browser over
        /// an embedded web view.
        /// </summary>
        public OAuth2Authenticator(string clientId, string clientSecret, string scope, Uri authorizeUrl, Uri redirectUrl, Uri accessTokenUrl, GetUsernameAsyncFunc getUsernameAsync = null, bool isUsingNativeUI = false)
        {
            ClientId = clientId;
            ClientSecret = clientSecret;
            Scope = scope;
            AuthorizeUrl = authorizeUrl;
            RedirectUrl = redirectUrl;
            AccessTokenUrl = accessTokenUrl;
            this.getUsernameAsync = getUsernameAsync;
        }

        public string ClientId { get; }
        public string ClientSecret { get; }
        public string Scope { get; }
        public Uri AuthorizeUrl { get; }
        public Uri RedirectUrl { get; }
        public Uri AccessTokenUrl { get; }

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;
        public event EventHandler<AuthenticatorErrorEventArgs> Error;

        /// <summary>
        /// Always asks for response_type=code. Xamarin.Auth's constructor without an access token
        /// URL runs the implicit flow with response_type=token, which this stub does not offer.
        /// </summary>
        public Task<Uri> GetInitialUrlAsync()
        {
            var query = $"client_id={Uri.EscapeDataString(ClientId)}&redirect_uri={Uri.EscapeDataString(RedirectUrl.AbsoluteUri)}&response_type=code&scope={Uri.EscapeDataString(Scope ?? string.Empty)}&state={state}";
            return Task.FromResult(new Uri(AuthorizeUrl.AbsoluteUri + (AuthorizeUrl.Query.Length > 0 ? "&" : "?") + query));
        }

        // Called by the web view for every page it opens; only the redirect URL matters.
        public virtual void OnPageLoading(Uri url)
        {
            if (hasCompleted || !url.AbsoluteUri.StartsWith(RedirectUrl.AbsoluteUri.TrimEnd('/'), StringComparison.OrdinalIgnoreCase))
                return;
            // Only the query string is read, so parameters returned in the URL fragment are never
            // seen here, unlike Xamarin.Auth, which reads both.
            var query = url.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : string.Empty);
            if (query.TryGetValue("error", out var error))
                OnError(query.TryGetValue("error_description", out var description) ? description : error);
            else if (!query.TryGetValue("state", out var returned) || returned != state)
                OnError("Invalid state from server. Possible forgery!");
            else if (query.TryGetValue("code", out var code))
                _ = ExchangeCodeAsync(code);
        }

        async Task ExchangeCodeAsync(string code)
        {
            try
            {
                var form = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    ["grant_type"] = "authorization_code",
                    ["code"] = code,
                    ["redirect_uri"] = RedirectUrl.AbsoluteUri,
                    ["client_id"] = ClientId,
                    ["client_secret"] = ClientSecret,
                });
                using (var client = new HttpClient())
                using (var response = await client.PostAsync(AccessTokenUrl, form))
                {
                    var body = await response.Content.ReadAsStringAsync();
                    var data = JObject.Parse(body).Properties().ToDictionary(p => p.Name, p => p.Value.ToString());
                    if (data.TryGetValue("error", out var error))
                    {
                        OnError(data.TryGetValue("error_description", out var description) ? description : error);
                        return;
                    }
                    if (!data.ContainsKey("access_token"))
                    {
                        OnError("Expected access_token in access token response, but did not receive one.");
                        return;
                    }
                    var username = getUsernameAsync != null ? await getUsernameAsync(data) : string.Empty;
                    hasCompleted = true;
                    Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(new Account(username, data)));
                }
            }
            catch (Exception ex)
            {
                Error?.Invoke(this, new AuthenticatorErrorEventArgs(ex.Message, ex));
            }
        }

        public void OnCancelled()
        {
            hasCompleted = true;
            Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(null));
        }

        void OnError(string message) => Error?.Invoke(this, new AuthenticatorErrorEventArgs(message));
    }
}
