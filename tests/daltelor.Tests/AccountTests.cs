/*
 * Tests for the old request stack, run against the loopback Backend. OldStack stores a fixed
 * machine id and points APP.BaseUrl_data at a Backend that opens each body with DES and seals each
 * reply the same way. The DES key is the URL's c plus characters from that id. Each test installs
 * its own backend through the shared settings, so the tests rely on running one at a time, which
 * Backend's assembly attribute enforces. The settings test checks that UserInfo stores values
 * encrypted but reads the installer-written market as plain text.
 */
using System.Configuration;
using daltelor.Api;
using daltelor.Common;
using daltelor.Utils;
using Newtonsoft.Json.Linq;
using Xunit;

namespace daltelor.Tests;

/// <summary>Login, bills, invoice and the update check go through the old request stack
/// (Request.request: DES keyed with the command code and machine-id characters).</summary>
public class AccountTests
{
    internal static Backend OldStack(Func<Backend.Call, object> reply)
    {
        // OldStackKey reads indexes 3, 7, 11 and 15, so the id needs at least 16 characters. Here
        // those are '3', '7', 'b' and 'f', so the GetBills key (c "1030") is "103037bf".
        UserInfo.UpdateSettingString("machineId", "0123456789abcdef0123456789abcdef");
        var backend = new Backend(Envelope.Des, call => Backend.Des(call, reply(call)));
        // Url ends in '/', so the slash is trimmed to keep the base URL without a trailing slash.
        APP.BaseUrl_data = backend.Url.TrimEnd('/');
        return backend;
    }

    [Fact]
    public async Task LoginBillsAndUpdateCheckTravelSealed()
    {
        // Replies are chosen by the cmd field of the decrypted body, and any other command gets
        // status "1".
        using var backend = OldStack(call => (string)call.Body["cmd"] switch
        {
            "SendAuthCode" => new { status = "0", authcode = "4821" },
            "ThirdPartyLogin" => new { status = "0", sid = "s-1", userid = "10086", isFirstLogin = "0" },
            "GetBills" => new { status = "0", history = new[] { new { description = "年卡", time = "2026-12-01", userid = "10086", fee = "98", tradeno = "T1", type = "1", bill_id = "B1" } } },
            "GrayControl" => new { status = "0", newversioncode = "1.6.0|1" },
            _ => new { status = "1" },
        });

        var code = await RequestApi.sendAuthCode(new JObject { ["telephone"] = "13800000000" });
        Assert.Equal("4821", (string)code["authcode"]);
        var login = await RequestApi.thirdPartyLogin(new JObject { ["authtype"] = "SMS", ["telephone"] = "13800000000" });
        Assert.Equal(("0", "10086"), ((string)login["status"], (string)login["userid"]));
        var bills = await RequestApi.getBills(null);
        Assert.Equal("B1", (string)bills["history"]![0]!["bill_id"]);
        var gray = await RequestApi.GrayControl(null);
        Assert.Equal("1.6.0|1", (string)gray["newversioncode"]);

        // each call names its command code in the URL and its command in the sealed body
        Assert.Equal(new[] { "1057", "1090", "1030", "1017" }, backend.Calls.Select(c => c.Query["c"]));
        // The auth-code call carries the JObject it was given under param, and its base.deviceid
        // holds the whole stored machine id, not the four key characters.
        Assert.Equal("13800000000", (string)backend.Calls[0].Body["param"]!["telephone"]);
        Assert.Equal("0123456789abcdef0123456789abcdef", (string)backend.Calls[0].Body["base"]!["deviceid"]);
    }

    [Fact]
    public async Task ReplyThatCannotBeOpenedReachesTheCallerAsNullNotAsAnException()
    {
        UserInfo.UpdateSettingString("machineId", "0123456789abcdef0123456789abcdef");
        // Only the reply is unreadable: the request is still opened and recorded normally, but the
        // HTML isn't DES text, so the client's decryption fails.
        using var backend = new Backend(Envelope.Des, _ => "<html>bad gateway</html>");
        APP.BaseUrl_data = backend.Url.TrimEnd('/');
        Assert.Null(await RequestApi.getBills(null));
    }

    [Fact]
    public void SettingsAreStoredEncryptedButTheMarketStaysPlain()
    {
        // The stored value must differ from the plain number yet decrypt with DesUtil under
        // "YOUR_KEY", while GetSettingString hands back the plain number.
        UserInfo.UpdateSettingString("telephone", "13800000000");
        string stored = ConfigurationManager.AppSettings["telephone"]!;
        Assert.NotEqual("13800000000", stored);
        Assert.Equal("13800000000", DesUtil.Decrypt(stored, "YOUR_KEY"));
        Assert.Equal("13800000000", UserInfo.GetSettingString("telephone"));

        // the market is written by the installer in plain text and read as it is
        var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        // The key is removed first so a value left by an earlier run isn't kept next to the new
        // one.
        config.AppSettings.Settings.Remove("DifferentMarket");
        config.AppSettings.Settings.Add("DifferentMarket", "0");
        config.Save(ConfigurationSaveMode.Modified);
        // Without the refresh, ConfigurationManager.AppSettings keeps serving the section it
        // already cached and would not see the value just saved.
        ConfigurationManager.RefreshSection("appSettings");
        Assert.Equal("0", UserInfo.GetSettingString("DifferentMarket"));

        // A key that was never written reads as an empty string, not null.
        Assert.Equal("", UserInfo.GetSettingString("neverWritten"));
    }
}
