/*
 * Marshal group record: a numeric id and the group's display name.
 */
namespace RalraVia.Models
{
    public class ClsMarshalGroup
    {
        public int Id { get; set; }

        public string GroupName { get; set; }
    }
}
