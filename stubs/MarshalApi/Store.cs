// Stand-in for the marshals' web service: its store, loaded from seed.json, with rounds dated
// by day offsets from today.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace MarshalApi
{
    public class Marshal
    {
        public string Cpr { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string FullName { get; set; }
        public string BloodGroup { get; set; }
        public string Gender { get; set; }
        public string Mobile1 { get; set; }
        public string Mobile2 { get; set; }
        public string PhotoUrl { get; set; }
        public int? YearOfJoin { get; set; }
        public DateTime? Dob { get; set; }
        public string LicenseNumber { get; set; }
        public int GroupId { get; set; }
        public string GroupName { get; set; }
        public string RoleName { get; set; }
        public bool Senior { get; set; }
    }

    public class Round
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int DayOffset { get; set; }
        public int StartHour { get; set; }
        public int Hours { get; set; }
    }

    public class Category
    {
        public int Id { get; set; }
        public string EventTitle { get; set; }
        public string ImageURL { get; set; }
        public List<Round> Rounds { get; set; } = new();
    }

    public class Announcement
    {
        public int DayOffset { get; set; }
        public string Message { get; set; }
    }

    public class ProgrammeItem
    {
        public string Description { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
        public string Location { get; set; }
        public string Personnel { get; set; }
    }

    public class Programme
    {
        public int Id { get; set; }
        public int RoundId { get; set; }
        /// <summary>The programme is out but its PDF is not yet.</summary>
        public bool NoPdf { get; set; }
        public List<ProgrammeItem> Items { get; set; } = new();
    }

    public record Attendance(int EventId, string Cpr, DateTime Time);

    public class Store
    {
        public List<Marshal> Marshals { get; set; } = new();
        public List<Category> Categories { get; set; } = new();
        public List<Announcement> Announcements { get; set; } = new();
        public List<Programme> MinByMin { get; set; } = new();
        public List<JsonObject> IncidentReports { get; set; } = new();
        public List<JsonObject> LogisticCalls { get; set; } = new();
        public List<Attendance> SignIns { get; } = new();
        public List<Attendance> SignOuts { get; } = new();

        public static Store Load(string path) => JsonSerializer.Deserialize<Store>(File.ReadAllText(path), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });

        /// <summary>A marshal by CPR, licence number or e-mail.</summary>
        public Marshal Find(string key) => Marshals.FirstOrDefault(m => m.Cpr == key || m.LicenseNumber == key || string.Equals(m.Email, key, StringComparison.OrdinalIgnoreCase));

        public IEnumerable<(Category Category, Round Round)> Rounds => Categories.SelectMany(c => c.Rounds.Select(r => (c, r)));

        public static DateTime Start(Round round) => DateTime.Today.AddDays(round.DayOffset).AddHours(round.StartHour);

        public (Category Category, Round Round) Round(int id) => Rounds.FirstOrDefault(r => r.Round.Id == id);

        /// <summary>Who signed in (or out) of the event on that day, among the marshals of the group.</summary>
        public List<(Attendance Attendance, Marshal Marshal)> Attended(List<Attendance> list, int eventId, DateTime day, int? groupId)
            => list.Where(a => a.EventId == eventId && a.Time.Date == day.Date)
                .Select(a => (a, Find(a.Cpr)))
                .Where(x => groupId == null || x.Item2.GroupId == groupId)
                .ToList();

        public int NextId(List<JsonObject> list) => list.Count == 0 ? 1 : list.Max(o => (int)o["Id"]) + 1;
    }
}
