// Stand-in for the DataContext.Shared.Library library (not served by any registry): one page of a listing.
namespace DataContext.Shared.Library.Interfaces;

public interface IPaginate<T>
{
    IList<T> Items { get; set; }

    int Index { get; set; }

    int Size { get; set; }

    int Count { get; set; }

    int Pages { get; set; }
}

public class Paginate<T> : IPaginate<T>
{
    public IList<T> Items { get; set; } = new List<T>();

    public int Index { get; set; }

    public int Size { get; set; }

    public int Count { get; set; }

    public int Pages { get; set; }
}
