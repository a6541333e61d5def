// Stand-in for the Data.SQL.Entity library (not served by any registry): the base of every stored entity.
namespace Data.SQL.Entity;

public abstract class EntityBase
{
    public Guid Id { get; set; }

    public DateTimeOffset CreatedAtUTC { get; set; }
}
