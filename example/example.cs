/*
 * Command-line sample. With "save", it writes the user and key given in args[2] and args[3] to the
 * file named in args[1]. Otherwise it loads credentials from that file, prints the entitlements
 * and posts a purge of each remaining URL. It then prints the answer and that request's status.
 */
#:project ../src/LimelightControls.csproj
#:property PublishAot=false
using System.Text.Json;
using LimelightControls;
using RSG.Interop.Limelight;

if (args[0] == "save")
{
    Console.WriteLine("Saved: " + Credentials.Save(new Credentials { UserName = args[2], SharedKey = args[3] }, args[1]));
    return;
}
Credentials credentials = Credentials.Load(args[1]);
if (credentials == null)
{
    Console.WriteLine("Cannot read " + args[1]);
    return;
}
PurgeInterface purge = new PurgeInterface();
purge.Init(credentials.UserName, credentials.SharedKey);
Console.WriteLine(purge.GetPurgeEntitlements());
string answer = purge.PostPurgeRequest(EmailType.None, "", "", "", "", args[2..].Select(url => new PurgeEntry(url)).ToList());
Console.WriteLine(answer);
// The status is looked up by the "id" field of the purge answer.
Console.WriteLine(purge.GetRequestStatus(JsonDocument.Parse(answer).RootElement.GetProperty("id").GetString()));
