// Stands in for the BrireDor backend's database: the seeded users, groups and questionnaires and what users post, in memory.
using System.Text.Json;
using System.Text.Json.Nodes;

public class Env { public string Key, Host, Organization, Environment, Prefix, SsoProvider; public bool Password; }

public class User { public string Id, Env, Name, Email, Password, TwoFactorCode; public bool PushCompliments = true, PushReviews = true; public byte[] Avatar; }

public class Group { public string Id, Name; public List<string> Members = new(), Questionnaires = new(); }

public class Reaction { public bool Helpful; public string Message; public DateTime Timestamp; }

// What the receiver (To) reads, marks read and reacts to; From is the user who made it.
public class Item { public string Id, From, To; public DateTime Created; public DateTime? Read; public Reaction Reaction; }

public class Compliment : Item { public string Type, Comment; public bool Public; }

public class Review : Item { public string Question, Message, QuestionnaireId, Comment; public int? Score; public JsonArray Answers; public List<string> SharedWith = new(); }

// From asks To (a user id, or an e-mail address outside the organisation).
public class Req { public string Id, From, To, Question, Message = "", QuestionnaireId; public DateTime Created; public bool Answered; public JsonArray Goals; }

public class PushToken { public string Id, User, RegistrationId; }

public class Store
{
    public List<Env> Environments = new();
    public List<User> Users = new();
    public List<Group> Groups = new();
    public List<JsonObject> Questionnaires = new();
    public List<Compliment> Compliments = new();
    public List<Req> AdHocRequests = new(), QuestionnaireRequests = new();
    public List<Review> AdHocReviews = new(), QuestionnaireReviews = new();
    public List<PushToken> PushTokens = new();
    // session cookie → user id, 2FA token → user id, LinkedIn code/token → member id, LinkedIn asset → uploaded bytes
    public Dictionary<string, string> Sessions = new(), TwoFactor = new(), LinkedInCodes = new(), LinkedInTokens = new();
    public Dictionary<string, byte[]> LinkedInAssets = new();

    public static Store Load(string path) =>
        JsonSerializer.Deserialize<Store>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true });

    public static string NewId() => Guid.NewGuid().ToString("N")[..12];
}
