// Stand-in for the marshals' web service: every route Models/RestService.cs calls, with the
// answers and status strings its callers compare.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;

namespace MarshalApi
{
    public static class MarshalServer
    {
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            if (builder.Configuration["urls"] == null) builder.WebHost.UseUrls("http://127.0.0.1:5080");
            var app = builder.Build();
            var store = Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            object gate = new();
            Map(app, store, gate);
            return app;
        }

        static DateTime Day(string date) => DateTime.TryParseExact(date, "dd-MMM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day) ? day : DateTime.Parse(date, CultureInfo.InvariantCulture);

        static object Event(Category category, Round round) => new
        {
            Id = round.Id,
            EventTitle = category.EventTitle,
            Round = round.Name,
            ImageURL = category.ImageURL,
            guid = $"{category.Id}-{round.Id}",
            StartDateTime = Store.Start(round),
            EndDateTime = Store.Start(round).AddHours(round.Hours),
            LastUpdate = DateTime.Today,
            is_deleted = false
        };

        static object Profile(Store store, Marshal m) => m == null ? null : new
        {
            CPR = m.Cpr, m.FullName, m.BloodGroup, m.Email, m.Gender, m.Mobile1, m.Mobile2, m.PhotoUrl, m.YearOfJoin, DOB = m.Dob,
            TotalRaces = store.SignIns.Count(s => s.Cpr == m.Cpr),
            MarshalLicense = new { Id = 1, m.LicenseNumber, CPR = m.Cpr },
            MarshalGroup = new { Id = m.GroupId, m.GroupName },
            MarshalRole = new { Id = m.Senior ? 2 : 1, m.RoleName }
        };

        static object Status(string status, string message = null) => new { Status = status, Message = message };

        static void Map(WebApplication app, Store store, object gate)
        {
            app.MapPost("UserAuthMarshalApp", (JsonObject user) =>
            {
                var m = store.Find((string)user["CPR"]);
                if (m?.Password == null || m.Password != (string)user["Password"]) return Results.NotFound();
                return Results.Ok(new { CPR = m.Cpr, m.Email, LoggedIn = true, Profile = Profile(store, m) });
            });

            app.MapGet("CheckMarshalRoleIfSenior/{cpr}", (string cpr) =>
            {
                var m = store.Find(cpr);
                return Status(m == null ? "Not Found" : m.Senior ? "Is Senior" : "Not Senior");
            });

            app.MapPost("PostUserAccount", (JsonObject account) =>
            {
                lock (gate)
                {
                    var m = store.Find((string)account["CPR"]);
                    if (m == null) return Status("Not Found");
                    if (m.Password != null) return Status("Exist");
                    m.Password = (string)account["Password"];
                    m.Email = (string)account["Email"] ?? m.Email;
                    return Status("Added");
                }
            });

            app.MapGet("SendAccountPassword/{cpr}", (string cpr) =>
            {
                var m = store.Find(cpr);
                // Replies that the password was sent to the marshal's email, though no email is
                // sent here.
                return m?.Password == null ? Status("Not Found", "No account has this CPR.") : Status("Sent", "Your password has been sent to " + m.Email + ".");
            });

            app.MapGet("GetMainDashboardMarshalApp", () =>
            {
                var now = DateTime.Now;
                var coming = store.Rounds.Where(r => Store.Start(r.Round).AddHours(r.Round.Hours) >= now).OrderBy(r => Store.Start(r.Round)).ToList();
                var announcements = store.Announcements.Select(a => new { MessageDate = DateTime.Today.AddDays(a.DayOffset), a.Message }).OrderByDescending(a => a.MessageDate).ToList();
                if (coming.Count == 0)
                    return Results.Ok(new { HasEvent = false, NoEvent = "No Upcoming Event", ComingEvents = new object[0], Announcements = announcements });
                var (category, round) = coming[0];
                var left = Store.Start(round) > now ? Store.Start(round) - now : TimeSpan.Zero;
                return Results.Ok(new
                {
                    category.EventTitle, EventType = "Race", Round = round.Name,
                    StartDateTime = Store.Start(round), EndDateTime = Store.Start(round).AddHours(round.Hours),
                    Sec = left.Seconds.ToString(), Min = left.Minutes.ToString(), Hour = left.Hours.ToString(), Day = left.Days.ToString(),
                    HasEvent = true,
                    ComingEvents = coming.Where(r => Store.Start(r.Round).Date > DateTime.Today).Select(r => Event(r.Category, r.Round)),
                    Announcements = announcements
                });
            });

            app.MapGet("GeEventsCalendarMarshalApp", () => store.Categories.Select(c => new
            {
                c.EventTitle, c.ImageURL,
                NextRound = c.Rounds.Where(r => Store.Start(r).Date >= DateTime.Today).OrderBy(Store.Start).Select(r => Event(c, r)).FirstOrDefault(),
                RoundsList = c.Rounds.OrderBy(Store.Start).Select(r => Event(c, r))
            }));

            app.MapGet("GeSignInEventsMarshalApp", () => store.Rounds.Where(r => Store.Start(r.Round).Date == DateTime.Today).Select(r => Event(r.Category, r.Round)));

            app.MapGet("GetMarshalProfileDetailMarshalApp/{cpr}", (string cpr) => store.Find(cpr) is Marshal m ? Results.Ok(Profile(store, m)) : Results.NotFound());

            app.MapGet("GetMarshalsSignInInfoListByEventIdPerGroupDate/{eventId:int}/{date}", (int eventId, string date) =>
            {
                lock (gate)
                    return store.Attended(store.SignIns, eventId, Day(date), null).GroupBy(x => x.Marshal.GroupId).Select(g => new
                    {
                        Id = g.Key, g.First().Marshal.GroupName, TotalCount = g.Count(),
                        MarshalsList = g.Select(x => new { CPR = x.Marshal.Cpr, x.Marshal.FullName, SignInDateTime = x.Attendance.Time })
                    }).ToList();
            });

            app.MapGet("GetMarshalsCategorySignIn/{cpr}", (string cpr) =>
            {
                lock (gate)
                    return store.Categories.Select(c => (c, signIns: store.SignIns.Where(s => s.Cpr == store.Find(cpr)?.Cpr && c.Rounds.Any(r => r.Id == s.EventId)).ToList()))
                        .Where(x => x.signIns.Count > 0)
                        .Select(x => new
                        {
                            x.c.Id, x.c.EventTitle, x.c.ImageURL, Count = x.signIns.Count,
                            History = x.signIns.Select((s, i) => new { Id = i + 1, CPR = s.Cpr, s.EventId, SignInDateTime = s.Time })
                        }).ToList();
            });

            app.MapGet("GetMyMarshalsCategorySignInList/{cpr}", (string cpr) =>
            {
                var senior = store.Find(cpr);
                lock (gate)
                    return store.Categories.Select(c => new
                    {
                        c.Id, c.EventTitle, ImageURL = c.ImageURL,
                        Rounds = c.Rounds.Select(r => (r, list: store.SignIns.Where(s => s.EventId == r.Id).Select(s => (s, m: store.Find(s.Cpr))).Where(x => x.m.GroupId == senior?.GroupId).ToList()))
                            .Where(x => x.list.Count > 0)
                            .Select(x => new
                            {
                                EventId = x.r.Id, EventName = c.EventTitle, Round = x.r.Name, SignInDateTime = Store.Start(x.r),
                                MatshalsList = x.list.Select(y => new { CPR = y.m.Cpr, EventId = (long)x.r.Id, SignInDateTime = y.s.Time, y.m.FullName, y.m.GroupName, y.m.LicenseNumber })
                            }).ToList()
                    }).Where(c => c.Rounds.Count > 0).ToList();
            });

            app.MapGet("GetMarshalsSignInPerGroupListByEventIdAndDate/{eventId:int}/{cpr}/{date}", (int eventId, string cpr, string date) =>
            {
                var me = store.Find(cpr);
                lock (gate)
                    return new
                    {
                        marshalsSignIn = store.Attended(store.SignIns, eventId, Day(date), me?.GroupId).Select(x => Info(x.Marshal, eventId, x.Attendance.Time, null)),
                        IsSignInAdmin = me?.Senior == true
                    };
            });

            app.MapGet("GetMarshalsSignOutPerGroupListByEventIdAndDate/{eventId:int}/{cpr}/{date}", (int eventId, string cpr, string date) =>
            {
                var me = store.Find(cpr);
                lock (gate)
                    return new
                    {
                        marshalsSignOut = store.Attended(store.SignOuts, eventId, Day(date), me?.GroupId).Select(x => Info(x.Marshal, eventId, null, x.Attendance.Time)),
                        IsSignInAdmin = me?.Senior == true
                    };
            });

            app.MapGet("GetMarshalsSignInPerGroupListByEventIdCount/{eventId:int}/{cpr}", (int eventId, string cpr) =>
            {
                lock (gate) return store.Attended(store.SignIns, eventId, DateTime.Today, store.Find(cpr)?.GroupId).Count;
            });

            app.MapGet("GetMarshalsSignOutPerGroupListByEventIdCount/{eventId:int}/{cpr}", (int eventId, string cpr) =>
            {
                lock (gate) return store.Attended(store.SignOuts, eventId, DateTime.Today, store.Find(cpr)?.GroupId).Count;
            });

            app.MapGet("GetMyMarshalsListMarshalApp/{cpr}", (string cpr) =>
            {
                var senior = store.Find(cpr);
                return senior?.Senior == true ? store.Marshals.Where(m => m.GroupId == senior.GroupId && m != senior).Select(m => Profile(store, m)).ToList() : new List<object>();
            });

            app.MapPost("UpdateProfileMarshalApp", (JsonObject profile) =>
            {
                var m = store.Find((string)profile["CPR"]);
                if (m == null) return Results.NotFound();
                lock (gate)
                {
                    m.FullName = (string)profile["FullName"] ?? m.FullName;
                    m.Email = (string)profile["Email"] ?? m.Email;
                    m.Mobile1 = (string)profile["Mobile1"] ?? m.Mobile1;
                    m.Mobile2 = (string)profile["Mobile2"] ?? m.Mobile2;
                    m.BloodGroup = (string)profile["BloodGroup"] ?? m.BloodGroup;
                }
                return Results.Ok("Updated");
            });

            app.MapGet("GetIncidentReportByCPR/{cpr}", (string cpr) => { lock (gate) return store.IncidentReports.Where(r => (string)r["CPR"] == cpr).ToList(); });

            app.MapGet("IncidentReports/{id:int}", (int id) => { lock (gate) return store.IncidentReports.FirstOrDefault(r => (int)r["Id"] == id) is JsonObject r ? Results.Ok(r) : Results.NotFound(); });

            app.MapPost("IncidentReports", (JsonObject report) =>
            {
                lock (gate)
                {
                    report["Id"] = store.NextId(store.IncidentReports);
                    report["Status"] = "Sent";
                    report["LastUpdate"] = DateTime.Now;
                    store.IncidentReports.Add(report);
                }
                return Results.Ok("Added");
            });

            app.MapPost("UpdateIncidentReports", (JsonObject report) =>
            {
                lock (gate)
                {
                    var index = store.IncidentReports.FindIndex(r => (int)r["Id"] == (int)report["Id"]);
                    if (index < 0) return Results.NotFound();
                    report["Status"] = store.IncidentReports[index]["Status"]?.DeepClone();
                    report["LastUpdate"] = DateTime.Now;
                    store.IncidentReports[index] = report;
                }
                return Results.Ok("Updated");
            });

            app.MapDelete("IncidentReports/{id:int}", (int id) =>
            {
                lock (gate)
                {
                    var report = store.IncidentReports.FirstOrDefault(r => (int)r["Id"] == id);
                    if (report == null) return Results.NotFound();
                    if ((string)report["Status"] == "Approved") return Results.Ok("Is Approved");
                    store.IncidentReports.Remove(report);
                    return Results.Ok("Deleted");
                }
            });

            app.MapPost("MarshalsSignIns", (JsonObject signIn) =>
            {
                var m = store.Find((string)signIn["CPR"]);
                var eventId = (int)signIn["EventId"];
                if (m == null || store.Round(eventId).Round == null) return Status("Not Found");
                lock (gate)
                {
                    if (store.SignIns.Any(s => s.Cpr == m.Cpr && s.EventId == eventId && s.Time.Date == DateTime.Today)) return Status("Exist");
                    store.SignIns.Add(new Attendance(eventId, m.Cpr, DateTime.Now));
                    return Status("Added");
                }
            });

            app.MapPost("MarshalsSignOuts", (JsonObject signOut) =>
            {
                var m = store.Find((string)signOut["CPR"]);
                var eventId = (int)signOut["EventId"];
                if (m == null || store.Round(eventId).Round == null) return Status("Not Found");
                lock (gate)
                {
                    if (!store.SignIns.Any(s => s.Cpr == m.Cpr && s.EventId == eventId && s.Time.Date == DateTime.Today)) return Status("Not Signed In");
                    if (store.SignOuts.Any(s => s.Cpr == m.Cpr && s.EventId == eventId && s.Time.Date == DateTime.Today)) return Status("Exist");
                    store.SignOuts.Add(new Attendance(eventId, m.Cpr, DateTime.Now));
                    return Status("Added");
                }
            });

            app.MapGet("GetMinByMinIncRepApp", (HttpRequest request) => store.MinByMin.Select(p =>
            {
                var (category, round) = store.Round(p.RoundId);
                var day = Store.Start(round).Date;
                return new
                {
                    p.Id, EventCategoryId = category.Id, EventDate = day, EventTitle = $"{category.EventTitle} Round {round.Name}",
                    PdfUrl = $"{request.Scheme}://{request.Host}/MinByMinPdf/{p.Id}", CategoryTitle = category.EventTitle, ImageURL = category.ImageURL,
                    MinByMin = p.Items.Select((item, i) => new
                    {
                        Id = i + 1, item.Description, item.Location, item.Personnel, MinByMinEventId = p.Id,
                        DateTimeStart = day + TimeSpan.Parse(item.Start), DateTimeEnd = day + TimeSpan.Parse(item.End ?? item.Start), NoEndTime = item.End == null
                    })
                };
            }).ToList());

            app.MapGet("MinByMinPdf/{id:int}", (int id) =>
            {
                var programme = store.MinByMin.FirstOrDefault(p => p.Id == id);
                if (programme == null || programme.NoPdf) return Results.NotFound();
                var (category, round) = store.Round(programme.RoundId);
                var lines = new[] { $"{category.EventTitle} Round {round.Name}" }.Concat(programme.Items.Select(i => $"{i.Start} {i.Description} - {i.Location}"));
                return Results.File(Pdf(lines), "application/pdf");
            });

            app.MapDelete("DeleteLogisticCallIncRepApp/{id:int}", (int id) =>
            {
                lock (gate)
                {
                    var call = store.LogisticCalls.FirstOrDefault(c => (int)c["Id"] == id);
                    if (call == null) return Results.NotFound();
                    if ((string)call["Status"] == "Received") return Results.Ok("Received");
                    store.LogisticCalls.Remove(call);
                    return Results.Ok("Deleted");
                }
            });

            app.MapPost("PostLogisticCallIncRepApp", (JsonObject call) =>
            {
                var m = store.Find((string)call["CPR"]);
                if (m == null) return Results.NotFound();
                lock (gate)
                {
                    call["Id"] = store.NextId(store.LogisticCalls);
                    call["FullName"] = m.FullName;
                    call["Status"] = "Sent";
                    store.LogisticCalls.Add(call);
                }
                return Results.Ok("Added");
            });

            app.MapGet("GetMarshalLogisticsCallsIncRepApp/{cpr}", (string cpr) => { lock (gate) return store.LogisticCalls.Where(c => (string)c["CPR"] == cpr).ToList(); });

            app.MapGet("SendMyMarshalsSignInListByEmail/{cpr}/{eventId:int}", (string cpr, int eventId) =>
            {
                var senior = store.Find(cpr);
                if (senior?.Senior != true) return Results.Ok("Not Senior");
                if (store.Round(eventId).Round == null) return Results.Ok("Not Found");
                // No email is sent here; the route only checks the senior and the round and
                // answers with the status string.
                return Results.Ok("Email Sent");
            });

            app.MapGet("GetMarshalSignInInfo/{cpr}/{eventId:int}", (string cpr, int eventId) =>
            {
                var m = store.Find(cpr);
                if (m == null || store.Round(eventId).Round == null) return Results.NotFound();
                lock (gate)
                    if (store.SignIns.Any(s => s.Cpr == m.Cpr && s.EventId == eventId && s.Time.Date == DateTime.Today)) return Results.Conflict();
                return Results.Ok(new { EventId = eventId, m.PhotoUrl, m.FullName, CPR = m.Cpr, m.LicenseNumber });
            });
        }

        static object Info(Marshal m, int eventId, DateTime? signIn, DateTime? signOut) => new
        {
            EventId = eventId, CPR = m.Cpr, SignInDateTime = signIn ?? default, SignOutDateTime = signOut ?? default,
            m.FullName, m.LicenseNumber, m.Gender, m.Mobile1, m.GroupName, m.RoleName, m.PhotoUrl
        };

        /// <summary>A one-page PDF with a line of text each.</summary>
        static byte[] Pdf(IEnumerable<string> lines)
        {
            var text = new StringBuilder("BT /F1 12 Tf 50 800 Td 16 TL\n");
            foreach (var line in lines) text.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '\n");
            text.Append("ET");
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                $"<< /Length {text.Length} >>\nstream\n{text}\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets) pdf.Append($"{offset:D10} 00000 n \n");
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
