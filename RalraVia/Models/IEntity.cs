/*
 * Gives stored rows an integer Id, which MarshalAppDatabase.GetItem filters on.
 */
namespace RalraVia.Models
{
  public  interface IEntity
    {
        int Id { get; set; }
    }
}
