/*
 * xUnit tests of the purge library against the in-process stub API. The static constructor starts
 * the stub and makes it HttpClient.DefaultProxy, so clients that use the default proxy reach it
 * whatever host they name. The tests cover credential file round trips and failures, and a call
 * before Init. They also cover a full purge-and-status cycle and refused requests.
 */
using System.Net;
using System.Text.Json;
using LimelightControls;
using Microsoft.AspNetCore.Builder;
using RSG.Interop.Limelight;
using Xunit;

public class LibraryTests
{
    /// <summary>
    /// The shared key the stub is started with; connecting with any other key fails the signature
    /// check.
    /// </summary>
    const string Key = "0a1b2c3d";

    static LibraryTests()
    {
        // With port 0 the server picks a free port, and app.Urls then holds the bound address used
        // as proxy.
        WebApplication app = PurgeApi.Create(["--urls", "http://127.0.0.1:0", "--User", "tester", "--SharedKey", Key]);
        app.StartAsync().Wait();
        HttpClient.DefaultProxy = new WebProxy(app.Urls.First());
    }

    static PurgeInterface Connect(string sharedKey)
    {
        PurgeInterface purge = new PurgeInterface();
        purge.Init("tester", sharedKey);
        return (purge);
    }

    [Fact]
    public void SaveThenLoadGivesThemBack()
    {
        string path = Path.GetTempFileName();
        Assert.True(Credentials.Save(new Credentials { UserName = "tester", SharedKey = "0a1b" }, path));
        Credentials loaded = Credentials.Load(path);
        Assert.Equal(("tester", "0a1b"), (loaded.UserName, loaded.SharedKey));
    }

    [Fact]
    public void FailuresGiveNullOrFalse()
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "<Credentials>");
        Assert.Null(Credentials.Load(path));
        // Saving fails because the directory path+".missing" does not exist, the temp path being a
        // file.
        Assert.False(Credentials.Save(new Credentials(), path + ".missing/c.xml"));
    }

    [Fact]
    public void CallsBeforeInitThrow()
    {
        Assert.Throws<Exception>(() => new PurgeInterface().GetPurgeEntitlements());
    }

    [Fact]
    public void EntitlementsThenPurgeRequestAndItsStatus()
    {
        PurgeInterface purge = Connect(Key);
        Assert.Contains("tester", purge.GetPurgeEntitlements());
        string answer = purge.PostPurgeRequest(EmailType.Detail, "s", "to", "", "", [new PurgeEntry("http://a.test/1"), new PurgeEntry("http://a.test/2")]);
        string status = purge.GetRequestStatus(JsonDocument.Parse(answer).RootElement.GetProperty("id").GetString());
        // The lower-case "detail" shows the enum name was converted before the stub stored the
        // body.
        Assert.Contains("\"emailType\":\"detail\"", status);
        Assert.Contains("http://a.test/1", status);
        Assert.Contains("http://a.test/2", status);
    }

    [Fact]
    public void UnknownIdAndWrongKeyAreRefused()
    {
        // The stub answers 404 for an id it never issued.
        Assert.Throws<HttpRequestException>(() => Connect(Key).GetRequestStatus("999"));
        // This key differs from Key in its last hex digit, so the HMAC differs and the stub
        // answers 401.
        Assert.Equal(HttpStatusCode.Unauthorized, Assert.Throws<HttpRequestException>(() => Connect("0a1b2c3e").GetPurgeEntitlements()).StatusCode);
    }
}
