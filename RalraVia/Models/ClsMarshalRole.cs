/*
 * Marshal role record: a numeric id and the role's display name.
 */
namespace RalraVia.Models
{
    public class ClsMarshalRole
    {
        public int Id { get; set; }
        public string RoleName { get; set; }
    }
}
