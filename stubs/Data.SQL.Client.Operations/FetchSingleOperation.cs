// Stand-in for the Data.SQL.Client.Operations library (not served by any registry): builds the parameter of a single-row fetch.
using Data.SQL.Client.Operations.Parameters;
using DataContext.Shared.Library.CRUD;

namespace Data.SQL.Client.Operations;

public static class FetchSingleOperation<T>
{
    public static FetchOperationParameter<T> BuildParameter(CRUDRepositoryParameter<T> p)
    {
        return new FetchOperationParameter<T> { Parameter = p };
    }
}
