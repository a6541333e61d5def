// Stand-in for the DataContext.EF.Library library (not served by any registry): left-joins fetched rows to a projection in memory.
using DataContext.Shared.Library.CRUD;

namespace DataContext.EF.Library.Models;

public class JoinContext<TOuter, TInner, TKey, TProjection> : JoinContextBase<TOuter>
{
    public Func<TOuter, TKey> OuterSelector { get; set; }

    public Func<TProjection, TKey> InnerSelector { get; set; }

    public Func<TOuter, TProjection, TOuter> ResultSelector { get; set; }

    public IQueryable<TProjection> InnerList { get; set; }

    public Func<TOuter, TOuter> Joinselector { get; set; }

    public override IEnumerable<TOuter> Apply(IEnumerable<TOuter> rows)
    {
        var rowList = rows.ToList();
        if (rowList.Count == 0)
        {
            return rowList;
        }

        var inner = InnerList.ToList().ToLookup(InnerSelector);
        var result = new List<TOuter>();
        foreach (var row in rowList)
        {
            var matches = inner[OuterSelector(row)];
            if (!matches.Any())
            {
                result.Add(row);
                continue;
            }

            var joined = ResultSelector(row, matches.First());
            result.Add(Joinselector == null ? joined : Joinselector(joined));
        }

        return result;
    }
}
