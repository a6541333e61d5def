// Stand-in for the DataContext.Shared.Library library (not served by any registry): a join applied to fetched rows.
namespace DataContext.Shared.Library.CRUD;

public abstract class JoinContextBase<T>
{
    public abstract IEnumerable<T> Apply(IEnumerable<T> rows);
}
