// Stands in for the BrireDor backend (discovery service and environments' REST API), its SSO provider and LinkedIn's OAuth and share API.
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

const string Cookie = "briredor_session";
var builder = WebApplication.CreateBuilder(args);
builder.Logging.ClearProviders();
var cert = MakeCertificate();
File.WriteAllText(builder.Configuration["cert"] ?? Environment.GetEnvironmentVariable("BRIREDOR_CERT_FILE") ?? Path.Combine(Path.GetTempPath(), "briredor-backend.pem"), cert.ExportCertificatePem());
builder.WebHost.ConfigureKestrel(k => k.ConfigureHttpsDefaults(h => h.ServerCertificate = cert));
// A second loopback address (with a port of its own) is one more host name for one more environment.
builder.WebHost.UseUrls((builder.Configuration["urls"] ?? "https://127.0.0.1:0") + ";https://127.0.0.2:0");
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull);
var store = Store.Load(builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
var defaultAvatar = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
var app = builder.Build();

// One request at a time; each is logged on stdout with its JSON body, or the size of another body (what the backend received).
var gate = new SemaphoreSlim(1);
app.Use(async (c, next) =>
{
    c.Request.EnableBuffering();
    var text = await new StreamReader(c.Request.Body, leaveOpen: true).ReadToEndAsync();
    c.Request.Body.Position = 0;
    var json = c.Request.ContentType?.Contains("json") == true;
    Console.WriteLine($"{c.Request.Method} {c.Request.Host}{c.Request.Path}{c.Request.QueryString} {(json ? text : c.Request.ContentLength > 0 ? c.Request.ContentLength + " bytes" : "")}");
    try { c.Items["body"] = json ? JsonNode.Parse(text) : null; } catch (JsonException) { }
    await gate.WaitAsync();
    try { await next(); } finally { gate.Release(); }
});

JsonNode Body(HttpContext c) => c.Items["body"] as JsonNode;
static string Str(JsonNode n, string key) => (n as JsonObject)?[key] is JsonValue v ? v.ToString() : null;
static bool Eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
User Me(HttpContext c) => (User)c.Items["me"];
string Role(HttpContext c) => c.Request.Query["role"];
string HostOf(HttpContext c, Env e) => $"{e.Host}:{app.Urls.Select(u => new Uri(u)).FirstOrDefault(u => u.Host == e.Host)?.Port ?? c.Request.Host.Port}";
Env EnvOf(HttpContext c) => store.Environments.FirstOrDefault(e => e.Host == c.Request.Host.Host) ?? store.Environments[0];
string Avatar(HttpContext c, string id) => $"https://{c.Request.Host}/avatars/{id}";
object Contact(HttpContext c, string idOrEmail) => store.Users.FirstOrDefault(u => u.Id == idOrEmail) is User u
    ? new { id = u.Id, name = u.Name, email = u.Email, avatar = Avatar(c, u.Id) }
    : new { id = (string)null, name = idOrEmail, email = idOrEmail, avatar = Avatar(c, "default") };
object Profile(HttpContext c, User u) => new { id = u.Id, name = u.Name, email = u.Email, avatar = Avatar(c, u.Id), language = "en", pushnotification_settings = new { compliments = u.PushCompliments, reviews = u.PushReviews } };
object ReactionJson(Reaction r) => r == null ? null : new { helpful = r.Helpful, message = r.Message, timestamp = r.Timestamp };
JsonObject Questionnaire(string id) => store.Questionnaires.FirstOrDefault(q => Str(q, "id") == id);
bool InRange(HttpContext c, DateTime d)
{
    string from = c.Request.Query["from"], to = c.Request.Query["to"];
    return (string.IsNullOrEmpty(from) || d.Date >= DateTime.Parse(from)) && (string.IsNullOrEmpty(to) || d.Date <= DateTime.Parse(to));
}

// A copy of the questionnaire whose input items carry the answers, in item order.
JsonNode Answered(string questionnaireId, JsonArray answers)
{
    var q = Questionnaire(questionnaireId)?.DeepClone();
    var i = 0;
    foreach (var item in (q?["items"] as JsonArray) ?? new JsonArray())
        if (Str(item, "type") is not ("header" or "text") && i < answers?.Count)
            item["value"] = answers[i++]?.DeepClone();
    return q;
}

IResult SignIn(HttpContext c, User u)
{
    var session = Store.NewId() + Store.NewId();
    store.Sessions[session] = u.Id;
    c.Response.Cookies.Append(Cookie, session, new CookieOptions { Path = "/", Secure = true, HttpOnly = true });
    return Results.Json(new { });
}

IResult Own<T>(List<T> list, HttpContext c, string id, Action<T> change) where T : Item
{
    var item = list.FirstOrDefault(x => x.Id == id && x.To == Me(c).Id);
    if (item == null) return Results.NotFound();
    change(item);
    return Results.Json(new { });
}

Reaction React(HttpContext c) => new() { Message = Str(Body(c), "reactionmessage"), Helpful = Str(Body(c), "ishelpful") == "true", Timestamp = DateTime.UtcNow };

IResult Created(string id) => Results.Json(new { id }, statusCode: 201);

// Discovery: the environments that know the e-mail; each environment is a host name of this process.
app.MapPost("/user/hosts", (HttpContext c) =>
{
    var email = Str(Body(c), "email");
    return Results.Json(store.Environments.Where(e => store.Users.Any(u => u.Env == e.Key && Eq(u.Email, email))).Select(e => new
    {
        status = "active", prefix = e.Prefix, organization = e.Organization, host = HostOf(c, e), environment = e.Environment,
        authentication = new { password = e.Password, sso = e.SsoProvider == null ? null : new { provider = e.SsoProvider, url = $"https://{HostOf(c, e)}/sso/authorize?email={Uri.EscapeDataString(email)}" } }
    }));
});

app.MapPost("/api/login", (HttpContext c) =>
{
    var env = EnvOf(c);
    var u = store.Users.FirstOrDefault(x => x.Env == env.Key && Eq(x.Email, Str(Body(c), "email")) && x.Password == Str(Body(c), "password"));
    if (u == null) return Results.Json(new { error = "invalid credentials" }, statusCode: 403);
    if (u.TwoFactorCode == null) return SignIn(c, u);
    var token = Store.NewId();
    store.TwoFactor[token] = u.Id;
    return Results.Json(new { token });
});

app.MapPost("/api/two-factor-auth/validate", (HttpContext c) =>
{
    var token = Str(Body(c), "token") ?? "";
    if (!store.TwoFactor.TryGetValue(token, out var id) || store.Users.First(u => u.Id == id).TwoFactorCode != Str(Body(c), "code"))
        return Results.Json(new { error = "invalid code" }, statusCode: 422);
    store.TwoFactor.Remove(token);
    return SignIn(c, store.Users.First(u => u.Id == id));
});

// Password reset: the environment mails a user it knows (the mail is logged); any other e-mail is refused.
app.MapPost("/api/1.0.0/password-reset", (HttpContext c) =>
{
    var u = store.Users.FirstOrDefault(x => x.Env == EnvOf(c).Key && Eq(x.Email, Str(Body(c), "email")));
    if (u == null) return Results.Json(new { error = "unknown e-mail" }, statusCode: 422);
    Console.WriteLine($"mail to {u.Email} (language {Str(Body(c), "languageId")}): a link to reset your password");
    return Results.Json(new { });
});

app.MapGet("/avatars/{id}", (string id) =>
{
    var bytes = store.Users.FirstOrDefault(u => u.Id == id)?.Avatar ?? defaultAvatar;
    return Results.File(bytes, bytes[0] == 0xFF ? "image/jpeg" : "image/png");
});

// The SSO provider: signs the e-mail's user in to the environment and returns to the environment's host.
app.MapGet("/sso/authorize", (HttpContext c) =>
{
    var u = store.Users.FirstOrDefault(x => x.Env == EnvOf(c).Key && Eq(x.Email, c.Request.Query["email"]));
    if (u == null) return Results.Content("<html><body>Unknown account</body></html>", "text/html", statusCode: 403);
    SignIn(c, u);
    return Results.Redirect($"https://{c.Request.Host}/briredor/welcome");
});
app.MapGet("/briredor/welcome", () => Results.Content("<html><body>Signed in to BrireDor</body></html>", "text/html"));

var api = app.MapGroup("/api/1.0.0").AddEndpointFilter(async (f, next) =>
{
    var c = f.HttpContext;
    if (c.Request.Cookies.TryGetValue(Cookie, out var s) && store.Sessions.TryGetValue(s, out var id))
    {
        c.Items["me"] = store.Users.First(u => u.Id == id);
        return await next(f);
    }
    // logging out deletes the push token after the session is gone: no 401 there, or the app would log out again
    return c.Request.Method == "DELETE" ? Results.NoContent() : Results.Unauthorized();
});

api.MapGet("/profile", (HttpContext c) => Results.Json(Profile(c, Me(c))));
api.MapPatch("/profile", (HttpContext c) =>
{
    var n = (Body(c) as JsonObject)?["notifications"];
    Me(c).PushCompliments = Str(n, "push_compliment_enabled") is string pc ? pc == "true" : Me(c).PushCompliments;
    Me(c).PushReviews = Str(n, "push_reviews_enabled") is string pr ? pr == "true" : Me(c).PushReviews;
    return Results.Json(Profile(c, Me(c)));
});

api.MapGet("/users", (HttpContext c) => Results.Json(store.Users.Where(u => u.Env == Me(c).Env && u != Me(c)).Select(u => Contact(c, u.Id))));
api.MapGet("/groups", (HttpContext c) => Results.Json(store.Groups.Where(g => g.Members.Contains(Me(c).Id)).Select(g => new { id = g.Id, name = g.Name, questionnaires = g.Questionnaires })));
api.MapGet("/questionnaires", (HttpContext c) =>
{
    string category = c.Request.Query["category"];
    return Results.Json(store.Questionnaires.Where(q => string.IsNullOrEmpty(category) || Str(q, "category") == category));
});
api.MapGet("/questionnaires/{id}", (string id) => Questionnaire(id) is JsonObject q ? Results.Json(q) : Results.NotFound());

// Requests: without role the ones I sent, with role=reviewer the open ones sent to me.
IResult Requests(HttpContext c, List<Req> list, bool withQuestionnaire)
{
    var me = Me(c).Id;
    var open = list.Where(r => !r.Answered).OrderByDescending(r => r.Created);
    return Role(c) == "reviewer"
        ? Results.Json(open.Where(r => r.To == me).Select(r => new
        {
            id = r.Id, created = r.Created, question = r.Question, message = r.Message, reviewee = Contact(c, r.From),
            questionnaire = withQuestionnaire ? Questionnaire(r.QuestionnaireId) : null, goals = withQuestionnaire ? null : r.Goals ?? new JsonArray()
        }))
        : Results.Json(open.Where(r => r.From == me).Select(r => new
        {
            id = r.Id, created = r.Created, question = r.Question, message = r.Message, reviewer = Contact(c, r.To),
            questionnaire = withQuestionnaire ? Questionnaire(r.QuestionnaireId) : null
        }));
}

IResult AddRequest(HttpContext c, List<Req> list, string question, string message, string questionnaireId)
{
    var to = Str(Body(c), "to");
    var u = store.Users.FirstOrDefault(x => x.Env == Me(c).Env && Eq(x.Email, to));
    var r = new Req { Id = Store.NewId(), From = Me(c).Id, To = u?.Id ?? to, Question = question, Message = message ?? "", QuestionnaireId = questionnaireId, Created = DateTime.UtcNow };
    list.Add(r);
    return Created(r.Id);
}

api.MapGet("/ad-hoc-requests", (HttpContext c) => Requests(c, store.AdHocRequests, false));
api.MapGet("/questionnaire-requests", (HttpContext c) => Requests(c, store.QuestionnaireRequests, true));
api.MapPost("/ad-hoc-requests", (HttpContext c) => AddRequest(c, store.AdHocRequests, Str(Body(c), "body"), null, null));
// The app sends the subject as "message" and the personal message as "subject".
api.MapPost("/questionnaire-requests", (HttpContext c) => Questionnaire(Str(Body(c), "questionnaireID")) == null
    ? Results.Json(new { error = "unknown questionnaire" }, statusCode: 422)
    : AddRequest(c, store.QuestionnaireRequests, Str(Body(c), "message"), Str(Body(c), "subject"), Str(Body(c), "questionnaireID")));

// Reviews: without role the ones I received (date filter), with role=reviewer the ones I gave.
IResult Reviews(HttpContext c, List<Review> list, bool withQuestionnaire)
{
    var me = Me(c).Id;
    var all = list.OrderByDescending(r => r.Created);
    return Role(c) == "reviewer"
        ? Results.Json(all.Where(r => r.From == me).Select(r => new
        {
            id = r.Id, created = r.Created, question = r.Question, message = r.Message, reviewee = Contact(c, r.To), score = r.Score, comment = r.Comment,
            questionnaire = withQuestionnaire ? Answered(r.QuestionnaireId, r.Answers) : null, goals = withQuestionnaire ? null : new JsonArray()
        }))
        : Results.Json(all.Where(r => r.To == me && InRange(c, r.Created)).Select(r => new
        {
            id = r.Id, created = r.Created, question = r.Question, message = r.Message, reviewer = Contact(c, r.From), score = r.Score, comment = r.Comment,
            read = r.Read, reaction = ReactionJson(r.Reaction), shared_with = r.SharedWith,
            questionnaire = withQuestionnaire ? Answered(r.QuestionnaireId, r.Answers) : null
        }));
}

api.MapGet("/ad-hoc-reviews", (HttpContext c) => Reviews(c, store.AdHocReviews, false));
api.MapGet("/questionnaire-reviews", (HttpContext c) => Reviews(c, store.QuestionnaireReviews, true));

// Answering an open ad-hoc request sent to me.
api.MapPost("/ad-hoc-reviews", (HttpContext c) =>
{
    var r = store.AdHocRequests.FirstOrDefault(x => x.Id == Str(Body(c), "request_id") && x.To == Me(c).Id && !x.Answered);
    if (r == null) return Results.NotFound();
    r.Answered = true;
    var score = int.TryParse(Str(Body(c), "score"), out var s) && s > 0 ? s : (int?)null;
    var review = new Review { Id = Store.NewId(), From = Me(c).Id, To = r.From, Question = r.Question, Message = r.Message, Score = score, Comment = Str(Body(c), "comment") ?? "", Created = DateTime.UtcNow };
    store.AdHocReviews.Add(review);
    return Created(review.Id);
});

// Answering a questionnaire request (MessageId, Answers) or giving unasked feedback (subject, questionnaireId, feedback, receiver).
api.MapPost("/questionnaire-reviews", (HttpContext c) =>
{
    var b = Body(c);
    Review review;
    if (Str(b, "MessageId") is string requestId)
    {
        var r = store.QuestionnaireRequests.FirstOrDefault(x => x.Id == requestId && x.To == Me(c).Id && !x.Answered);
        if (r == null) return Results.NotFound();
        r.Answered = true;
        review = new Review { From = r.To, To = r.From, Question = r.Question, Message = r.Message, QuestionnaireId = r.QuestionnaireId, Answers = b["Answers"] as JsonArray };
    }
    else
    {
        var to = store.Users.FirstOrDefault(u => u.Id == Str((b as JsonObject)?["receiver"], "receiverId") && u.Env == Me(c).Env);
        if (to == null || Questionnaire(Str(b, "questionnaireId")) == null) return Results.NotFound();
        review = new Review { From = Me(c).Id, To = to.Id, Question = Str(b, "subject"), QuestionnaireId = Str(b, "questionnaireId"), Answers = b["feedback"] as JsonArray };
    }
    review.Id = Store.NewId();
    review.Created = DateTime.UtcNow;
    store.QuestionnaireReviews.Add(review);
    return Created(review.Id);
});

foreach (var (path, list) in new[] { ("ad-hoc-reviews", store.AdHocReviews), ("questionnaire-reviews", store.QuestionnaireReviews) })
{
    api.MapPost($"/{path}/{{id}}/mark-read", (HttpContext c, string id) => Own(list, c, id, r => r.Read ??= DateTime.UtcNow));
    api.MapPost($"/{path}/{{id}}/share", (HttpContext c, string id) => Own(list, c, id, r =>
    {
        if (Str(Body(c), "id") is string with && !r.SharedWith.Contains(with)) r.SharedWith.Add(with);
    }));
    api.MapPost($"/{path}/{{id}}/unshare", (HttpContext c, string id) => Own(list, c, id, r => r.SharedWith.Remove(Str(Body(c), "id"))));
    api.MapPatch($"/{path}/{{id}}", (HttpContext c, string id) => Own(list, c, id, r => r.Reaction = React(c)));
}

// Compliments: without role (or role=reviewee) the ones I received (date filter), with role=reviewer the ones I gave.
api.MapGet("/compliments", (HttpContext c) =>
{
    var me = Me(c).Id;
    var mine = Role(c) == "reviewer" ? store.Compliments.Where(x => x.From == me) : store.Compliments.Where(x => x.To == me && InRange(c, x.Created));
    return Results.Json(mine.OrderByDescending(x => x.Created).Select(x => new
    {
        id = x.Id, type = x.Type, comment = x.Comment, created = x.Created, read = x.Read, @public = x.Public,
        from = Contact(c, x.From), to = Contact(c, x.To), reaction = ReactionJson(x.Reaction)
    }));
});
api.MapPost("/compliments", (HttpContext c) =>
{
    var b = Body(c);
    var to = store.Users.FirstOrDefault(u => u.Id == Str(b, "contactHash") && u.Env == Me(c).Env);
    if (to == null) return Results.NotFound();
    var x = new Compliment { Id = Store.NewId(), From = Me(c).Id, To = to.Id, Type = Str(b, "complimentType"), Comment = Str(b, "comment") ?? "", Created = DateTime.UtcNow };
    store.Compliments.Add(x);
    return Created(x.Id);
});
api.MapPost("/compliments/{id}/mark-read", (HttpContext c, string id) => Own(store.Compliments, c, id, x => x.Read ??= DateTime.UtcNow));
api.MapPost("/compliments/{id}/share", (HttpContext c, string id) => Own(store.Compliments, c, id, x => x.Public = true));
api.MapPost("/compliments/{id}/unshare", (HttpContext c, string id) => Own(store.Compliments, c, id, x => x.Public = false));
api.MapPatch("/compliments/{id}", (HttpContext c, string id) => Own(store.Compliments, c, id, x => x.Reaction = React(c)));

api.MapGet("/pushtokens", (HttpContext c) => Results.Json(store.PushTokens.Where(t => t.User == Me(c).Id).Select(t => new { id = t.Id, registration_id = t.RegistrationId })));
api.MapPost("/pushtokens", (HttpContext c) =>
{
    var t = new PushToken { Id = Store.NewId(), User = Me(c).Id, RegistrationId = Str(Body(c), "token") };
    store.PushTokens.Add(t);
    return Results.Json(new { id = t.Id, registration_id = t.RegistrationId }, statusCode: 201);
});
api.MapDelete("/pushtokens/{id?}", (HttpContext c, string id) =>
{
    store.PushTokens.RemoveAll(t => t.Id == id && t.User == Me(c).Id);
    return Results.NoContent();
});

api.MapPut("/avatars/{id}", (HttpContext c, string id) =>
{
    if (id != Me(c).Id) return Results.StatusCode(403);
    var image = Str(Body(c), "avatar");
    Me(c).Avatar = string.IsNullOrEmpty(image) ? null : Convert.FromBase64String(image);
    return Results.Json(new { });
});
api.MapPost("/track/{name}", () => Results.NoContent());

// LinkedIn (paths as on www.linkedin.com and api.linkedin.com): OAuth code flow, member, image upload, share post.
app.MapGet("/oauth/v2/authorization", (HttpContext c) =>
{
    // This stub redirects at once with a fresh code and the echoed state, and reads neither
    // client_id nor scope and never checks redirect_uri; LinkedIn first checks the client and its
    // registered redirect URI and shows the member a sign-in and consent page.
    var code = Store.NewId();
    store.LinkedInCodes[code] = "member" + Store.NewId()[..6];
    return Results.Redirect($"{c.Request.Query["redirect_uri"]}?code={code}&state={Uri.EscapeDataString(c.Request.Query["state"].ToString())}");
});
app.MapPost("/oauth/v2/accessToken", async (HttpContext c) =>
{
    var form = await c.Request.ReadFormAsync();
    // Only the code is checked here. LinkedIn's token endpoint also requires grant_type,
    // client_id, client_secret and the same redirect_uri as the authorization request, and rejects
    // the exchange if any of them is missing or does not match.
    if (!store.LinkedInCodes.Remove(form["code"].ToString(), out var member)) return Results.Json(new { error = "invalid_grant" }, statusCode: 400);
    var token = Store.NewId() + Store.NewId();
    store.LinkedInTokens[token] = member;
    return Results.Json(new { access_token = token, expires_in = 5183999 });
});
string Member(HttpContext c) => store.LinkedInTokens.GetValueOrDefault(c.Request.Headers.Authorization.ToString().Replace("Bearer ", ""));
// This stub answers with the member id alone. LinkedIn's /v2/me also returns profile fields such
// as the localized first and last name, depending on the granted scope.
app.MapGet("/v2/me", (HttpContext c) => Member(c) is string m ? Results.Json(new { id = m }) : Results.Unauthorized());
app.MapPost("/v2/assets", (HttpContext c) =>
{
    // This stub reads neither the action=registerUpload query nor the request body. LinkedIn
    // requires both the query and a registerUploadRequest naming the owner and the recipes, and
    // refuses a register call without them.
    if (Member(c) == null) return Results.Unauthorized();
    var asset = Store.NewId();
    store.LinkedInAssets[asset] = null;
    return Results.Json(new
    {
        value = new
        {
            uploadMechanism = new Dictionary<string, object> { ["com.linkedin.digitalmedia.uploading.MediaUploadHttpRequest"] = new { headers = new { }, uploadUrl = $"https://{c.Request.Host}/mediaUpload/{asset}" } },
            mediaArtifact = $"urn:li:digitalmediaMediaArtifact:(urn:li:digitalmediaAsset:{asset},urn:li:digitalmediaMediaArtifactClass:feedshare-uploadedImage)",
            asset = $"urn:li:digitalmediaAsset:{asset}"
        }
    });
});
app.MapMethods("/mediaUpload/{asset}", new[] { "PUT", "POST" }, async (HttpContext c, string asset) =>
{
    if (!store.LinkedInAssets.ContainsKey(asset)) return Results.NotFound();
    var bytes = new MemoryStream();
    await c.Request.Body.CopyToAsync(bytes);
    store.LinkedInAssets[asset] = bytes.ToArray();
    return Results.StatusCode(201);
});
app.MapPost("/v2/ugcPosts", (HttpContext c) =>
{
    // This stub only checks the bearer token and ignores the post body. LinkedIn validates author,
    // lifecycleState, specificContent and visibility, and rejects a post that lacks them or names
    // an asset the member does not own.
    if (Member(c) == null) return Results.Unauthorized();
    var id = "urn:li:share:" + Store.NewId();
    c.Response.Headers["X-RestLi-Id"] = id;
    return Results.Json(new { id }, statusCode: 201);
});

await app.StartAsync();
Console.WriteLine(app.Urls.First());
await app.WaitForShutdownAsync();

static X509Certificate2 MakeCertificate()
{
    var request = new CertificateRequest("CN=BrireDor backend stand-in", ECDsa.Create(ECCurve.NamedCurves.nistP256), HashAlgorithmName.SHA256);
    var names = new SubjectAlternativeNameBuilder();
    names.AddIpAddress(IPAddress.Loopback);
    names.AddIpAddress(IPAddress.Parse("127.0.0.2"));
    names.AddDnsName("localhost");
    request.CertificateExtensions.Add(names.Build());
    request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
    return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
}
