// Stand-in for the Data.SQL.Client.Operations library (not served by any registry): builds the parameter of a paged fetch.
using Data.SQL.Client.Operations.Parameters;
using DataContext.Shared.Library.CRUD;

namespace Data.SQL.Client.Operations;

public static class FetchPagedOperation<T>
{
    public static FetchPagedOperationParameter<T> BuildParameter(CRUDRepositoryParameter<T> p, int page, int size)
    {
        return new FetchPagedOperationParameter<T> { Parameter = p, Page = page, Size = size };
    }
}
