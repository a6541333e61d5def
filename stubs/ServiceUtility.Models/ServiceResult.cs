// Stand-in for the ServiceUtility.Models library (not served by any registry): the outcome of a service call.
namespace ServiceUtility.Models;

public class ServiceResult<T>
{
    public T Data { get; set; }

    public bool Succeeded { get; set; }

    public List<ServiceResultError> Errors { get; set; } = new();

    public ServiceResult<T> AddError(ServiceResultError e)
    {
        Errors.Add(e);
        Succeeded = false;
        return this;
    }

    public void SetData(T data, bool succeeded = true)
    {
        Data = data;
        Succeeded = succeeded;
    }

    public ServiceResult<TOut> CloneTo<TOut>(TOut data)
    {
        return new ServiceResult<TOut>
        {
            Data = data,
            Succeeded = Succeeded,
            Errors = new List<ServiceResultError>(Errors ?? new List<ServiceResultError>())
        };
    }
}
