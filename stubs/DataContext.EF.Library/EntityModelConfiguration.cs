// Stand-in for the DataContext.EF.Library library (not served by any registry): names and applies the entity configurations of one model.
using Microsoft.EntityFrameworkCore;

namespace DataContext.EF.Library;

public class EntityModelConfiguration
{
    public string Key { get; set; } = "default";

    public Action<ModelBuilder> Configure { get; set; }
}
