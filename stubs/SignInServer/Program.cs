// Stand-in for the app's sign-in/registration server (not the real service): JSON answers by path, whatever host, all state in memory.
SignInServer.Server.Build(args).Run();

namespace SignInServer
{
    public static class Server
    {
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            var accounts = new Dictionary<string, string>(); // account -> password
            var codes = new Dictionary<string, string>();    // account or number -> the code last sent to it, printed as the mail or SMS, never answered
            string scan = "on";

            void On(Func<Func<string, string>, object> answer, params string[] paths)
            {
                foreach (var path in paths)
                {
                    app.Map(path, async (HttpContext c) =>
                    {
                        var form = c.Request.HasFormContentType ? await c.Request.ReadFormAsync() : null;
                        return Results.Json(answer(k => form == null ? "" : form[k].ToString()));
                    });
                }
            }
            static object Ok() => new { result = "ok", msg = "ok", data = "" };
            static object Fail(string why) => new { result = "fail", msg = why, data = why };
            static string NewCode() => Random.Shared.Next(0, 1000000).ToString("D6");

            On(f => new { result = "ok", msg = scan, data = scan }, "/AR/SK101R/getscanstate");
            On(f =>
            {
                var s = f("status");
                if (s != "on" && s != "off")
                    return Fail("nullValue");
                scan = s;
                return Ok();
            }, "/AR/SK101R/changestate");
            On(f =>
            {
                var n = f("regNum");
                return n == "" ? Fail("nullValue") : accounts.ContainsKey(n) ? Fail("exists") : Ok();
            }, "/AR/SK101R/checkmail", "/SK101R/card/checkmail");
            On(f =>
            {
                string n = f("regNum"), k = f("regKey");
                if (n == "" || k == "")
                    return Fail("nullValue");
                if (accounts.ContainsKey(n))
                    return Fail("exists");
                if (f("doType") == "1" && (!codes.TryGetValue(n, out var c) || c != f("scode")))
                    return Fail("codeerror");
                accounts[n] = k;
                codes.Remove(n);
                return Ok();
            }, "/AR/SK101R/register", "/SK101R/card/register");
            On(f =>
            {
                var m = f("mobile");
                if (m == "")
                    return Fail("nullValue");
                Console.WriteLine("[sms] " + (codes[m] = NewCode()) + " -> " + m);
                return Ok();
            }, "/SK101R/card/getphonecode");
            On(f =>
            {
                string n = f("regNum"), k = f("regKey");
                if (n == "" || k == "")
                    return Fail("nullValue");
                if (!accounts.TryGetValue(n, out var key))
                    return Fail("accountmiss");
                return key == k ? Ok() : Fail("pwderror");
            }, "/AR/SK101R/login");

            string Who(Func<string, string> f) => f("mail") != "" ? f("mail") : f("mobile");
            On(f =>
            {
                var n = Who(f);
                return n == "" ? Fail("nullValue") : accounts.ContainsKey(n) ? Ok() : Fail("notexists");
            }, "/AR/SK101R/existsmail", "/AR/SK101R/existsmobile");
            On(f =>
            {
                var n = Who(f);
                if (n == "")
                    return Fail("nullValue");
                if (!accounts.ContainsKey(n))
                    return Fail("notexists");
                Console.WriteLine((n.Contains('@') ? "[mail] " : "[sms] ") + (codes[n] = NewCode()) + " -> " + n);
                return Ok();
            }, "/AR/SK101R/sendmail", "/AR/SK101R/sendmobile");
            On(f =>
            {
                string n = Who(f);
                if (!codes.TryGetValue(n, out var c) || c != f("scode"))
                    return Fail("codeerror");
                accounts[n] = f("newkey");
                codes.Remove(n);
                return Ok();
            }, "/AR/SK101R/changekey", "/AR/SK101R/updatekey");
            return app;
        }
    }
}
