/*
 * Runs the activation stub in-process, then has the admin scene submit one client's data three
 * times. The first submit succeeds. The second, with another device, and the third, with another
 * invoice, each repeat a registered value and get 409.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class SubmitTests : SceneTest
{
    [Fact]
    public async Task SubmitRegistersACustomerOnceAndLogsWhatTheServerAnswers()
    {
        // Port 0 lets the system pick a free port. server.Urls gives the real address once the
        // server has started.
        await using var server = ActivationServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
        await server.StartAsync();
        string code = Text(Play("client", [.. Filled, "form.Submit2"]), "inputActiveationCode");

        var scene = Play("admin", "adminSide.apiURL = " + server.Urls.Single() + "/api/submit-customer.php", "inputActiveationCode = " + code.Split('<')[0],
            "inputInvoice2 = INV-7", "adminSide.baca", "adminSide.submitKeWeb", "inputDeviceID = perangkat lain", "adminSide.submitKeWeb",
            "inputDeviceID = " + SystemInfo.deviceUniqueIdentifier, "inputInvice = INV-8", "adminSide.submitKeWeb");
        Assert.Single(Regex.Matches(Log, "DATA BERHASIL DIKIRIM KE SERVER"));
        Assert.Equal(2, Regex.Matches(Log, @"Warning: DATA SUDAH TERDAFTAR \(DEVICE / INVOICE DOBEL\)").Count);

        await server.StopAsync();
        // With the server stopped, the request cannot connect, and the failure is logged as an
        // error.
        Play(scene, "adminSide.submitKeWeb");
        Assert.Contains("Error: ERROR KIRIM DATA: ", Log);
    }
}
