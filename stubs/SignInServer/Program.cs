// Stand-in for the app's sign-in/registration server (not the real service): JSON answers by path, whatever host, all state in memory.
SignInServer.Server.Build(args).Run();

namespace SignInServer
{
    public static class Server
    {
        class Account
        {
            public string Key, Country;
        }

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            var gate = new object();
            var accounts = new Dictionary<string, Account>();
            var codes = new Dictionary<string, string>();      // per account (sendmail/sendmobile)
            var phoneCodes = new Dictionary<string, string>(); // per mobile (getphonecode)
            string scan = "on";

            void On(Func<Func<string, string>, object> answer, params string[] paths)
            {
                foreach (var path in paths)
                {
                    app.Map(path, async (HttpContext c) =>
                    {
                        var form = c.Request.HasFormContentType ? await c.Request.ReadFormAsync() : null;
                        string F(string k) => form != null && form.ContainsKey(k) ? form[k].ToString() : c.Request.Query[k].ToString();
                        lock (gate)
                        {
                            return Results.Json(answer(F));
                        }
                    });
                }
            }
            static object Ok(string data = "") => new { result = "ok", msg = "ok", data };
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
                accounts[n] = new Account { Key = k, Country = f("country") };
                return Ok();
            }, "/AR/SK101R/register", "/SK101R/card/register");
            On(f =>
            {
                var m = f("mobile");
                if (m == "")
                    return Fail("nullValue");
                Console.WriteLine("[sms] " + (phoneCodes[m] = NewCode()) + " -> " + m);
                return Ok(phoneCodes[m]);
            }, "/SK101R/card/getphonecode");
            On(f =>
            {
                string n = f("regNum"), k = f("regKey");
                if (n == "" || k == "")
                    return Fail("nullValue");
                if (!accounts.TryGetValue(n, out var a))
                    return Fail("accountmiss");
                return a.Key == k ? Ok() : Fail("pwderror");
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
                return Ok(codes[n]);
            }, "/AR/SK101R/sendmail", "/AR/SK101R/sendmobile");
            On(f =>
            {
                string n = Who(f), s = f("scode"), k = f("newkey");
                if (n == "" || k == "")
                    return Fail("nullValue");
                if (!accounts.TryGetValue(n, out var a) || s == "" || !codes.TryGetValue(n, out var c) || c != s)
                    return Fail("codeerror");
                a.Key = k;
                codes.Remove(n);
                return Ok();
            }, "/AR/SK101R/changekey", "/AR/SK101R/updatekey");
            return app;
        }
    }
}
