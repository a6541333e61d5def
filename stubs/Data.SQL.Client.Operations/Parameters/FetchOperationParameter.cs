// Stand-in for the Data.SQL.Client.Operations library (not served by any registry): the parameter of a single-row fetch.
using DataContext.Shared.Library.CRUD;

namespace Data.SQL.Client.Operations.Parameters;

public class FetchOperationParameter<T>
{
    public CRUDRepositoryParameter<T> Parameter { get; set; }
}
