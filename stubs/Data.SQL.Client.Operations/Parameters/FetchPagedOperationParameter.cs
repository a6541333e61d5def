// Stand-in for the Data.SQL.Client.Operations library (not served by any registry): the parameter of a paged fetch.
namespace Data.SQL.Client.Operations.Parameters;

public class FetchPagedOperationParameter<T> : FetchOperationParameter<T>
{
    public int Page { get; set; }

    public int Size { get; set; }
}
